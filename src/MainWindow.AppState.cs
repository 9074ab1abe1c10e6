using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace PirnterUtility
{
    partial class MainWindow : Window
    {
        /// <summary>
        /// The UI language's dictionary name (zh-TW, zh-CN or en-US), which setDefaultLanguage sets
        /// at start and the language box changes.
        /// </summary>
        public static string CurrentLanguage = "Resources/CN"; //资源文件CN EN KR JA
        public static string CurrentTheme = "White";

        /// <summary>
        /// Starts true; static, so it is shared across the whole app.
        /// </summary>
        public static bool isBurnOK = true;
        private bool isWriteLog = false;
    }
}
