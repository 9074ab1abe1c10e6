using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility
{
    /// <summary>
    /// The about box: the copyright and tool version texts the caller sets, and the program's
    /// version.
    /// </summary>
    class about_widow : Window
    {
        public TextBlock CopyrightTopName = new TextBlock();
        public TextBlock ToolVerisonName = new TextBlock();

        public about_widow()
        {
            // the defaults stay when the caller sets no brand text
            CopyrightTopName.SetResourceReference(TextBlock.TextProperty, "CopyrightTopNoBrand");
            ToolVerisonName.SetResourceReference(TextBlock.TextProperty, "ToolVerisonNoBrand");
            Label version = new Label();
            version.Content = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            DialogLayout.Build(this, "AboutTitle", CopyrightTopName, ToolVerisonName,
                DialogLayout.Row(DialogLayout.Caption("AboutVersion"), version),
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
        }
    }
}
