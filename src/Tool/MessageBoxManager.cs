using System;
using System.Runtime.InteropServices;

namespace PrinterUtility.Tool
{
    /// <summary>
    /// Gives the OK button of the message boxes this thread opens the text in OK (the current
    /// language's word), and lets a caller find and close an open message box by its title.
    /// </summary>
    class MessageBoxManager
    {
        public static string OK = "OK";

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        private const int WH_CBT = 5;
        private const int HCBT_ACTIVATE = 5;
        private const int IDOK = 1;

        //kept in a field so the garbage collector does not free the delegate that Windows calls
        private static readonly HookProc hookProc = MessageBoxHookProc;
        private static IntPtr hHook = IntPtr.Zero;

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetDlgItemText(IntPtr hWnd, int nIDDlgItem, string lpString);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool EndDialog(IntPtr hDlg, out IntPtr nResult);

        //hooks the message boxes of the calling thread
        public static void Register()
        {
            if (hHook == IntPtr.Zero)
            {
                hHook = SetWindowsHookEx(WH_CBT, hookProc, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        private static IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode == HCBT_ACTIVATE)
            {
                System.Text.StringBuilder className = new System.Text.StringBuilder(10);
                GetClassName(wParam, className, className.Capacity);
                //#32770 is the class of dialog windows, message boxes among them
                if (className.ToString() == "#32770")
                {
                    SetDlgItemText(wParam, IDOK, OK);
                }
            }
            return CallNextHookEx(hHook, nCode, wParam, lParam);
        }
    }
}
