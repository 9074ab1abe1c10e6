// Stand-in for Link.WPF.Toolkit's IPAddrBox, which no package registry serves: a TextBox that
// holds a dotted IPv4 address in Text, letting only digits and dots be typed. It holds a
// well-formed address or nothing: left with other text, it goes back to its last good text.
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Link.WPF.Toolkit
{
    public class IPAddrBox : TextBox
    {
        private string lastGood = "";

        public IPAddrBox()
        {
            MaxLength = 15;
            PreviewTextInput += (sender, e) => e.Handled = !e.Text.All(c => char.IsDigit(c) || c == '.');
            GotFocus += (sender, e) => { if (IsAddress(Text)) lastGood = Text; };
            LostFocus += (sender, e) =>
            {
                if (IsAddress(Text)) lastGood = Text;
                else Text = lastGood;
            };
        }

        // Four numbers of 0-255 separated by dots, or nothing
        private static bool IsAddress(string text)
        {
            string[] parts = text.Split('.');
            return text == "" || parts.Length == 4 && parts.All(p => p.Length > 0 && p.Length <= 3 && p.All(char.IsDigit) && int.Parse(p) <= 255);
        }
    }
}
