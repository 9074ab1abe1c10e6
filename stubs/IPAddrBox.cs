// Stand-in for Link.WPF.Toolkit's IPAddrBox, which no package registry serves: a TextBox that
// holds a dotted IPv4 address in Text, letting only digits and dots be typed.
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Link.WPF.Toolkit
{
    public class IPAddrBox : TextBox
    {
        public IPAddrBox()
        {
            MaxLength = 15;
            PreviewTextInput += (sender, e) => e.Handled = !e.Text.All(c => char.IsDigit(c) || c == '.');
        }
    }
}
