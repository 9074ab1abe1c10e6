using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace PirnterUtility
{
    partial class MainWindow : Window
    {
        /// <summary>
        /// Path of the resource folder for the UI language, one of CN, EN, KR or JA; Chinese by
        /// default.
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
