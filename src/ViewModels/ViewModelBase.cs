/*
 * Base for view models that raise PropertyChanged; OnPropertyChanged takes the calling member's
 * name, so a setter can call it without arguments.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PirnterUtility.ViewModels
{
    class ViewModelBase : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string PropertyName = null)
        {
            // Copied first so an unsubscribe between check and call cannot break it; a null name
            // raises nothing.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (PropertyName != null && handler != null)
            {
                handler(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
