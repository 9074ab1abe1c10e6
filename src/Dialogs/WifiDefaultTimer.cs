namespace PirnterUtility
{
    /// <summary>
    /// Shown after the Wi-Fi defaults are restored or the module is updated: the printer restarts
    /// its interface, which takes the 30 seconds MainWindow's timeoutSetting gives this wait.
    /// </summary>
    class WifiDefaultTimer : CountdownDialog
    {
        public WifiDefaultTimer() : base(30)
        {
        }
    }
}
