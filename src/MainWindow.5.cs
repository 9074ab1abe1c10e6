using System.Windows;
using System.Windows.Controls;
namespace PirnterUtility
{
    partial class MainWindow : Window
    {
    }
}
