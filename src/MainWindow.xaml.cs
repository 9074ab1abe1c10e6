using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace PirnterUtility
{
    partial class MainWindow : Window
    {
        // The window has no XAML: the layout is built in code, once (SETFileListData calls this again).
        private void InitializeComponent()
        {
            if (PinterTabControl == null)
                InitializeLayout();
        }
    }
}
