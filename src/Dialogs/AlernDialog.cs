namespace PirnterUtility
{
    /// <summary>
    /// Shown after the interface settings are written: the printer restarts its interface, which
    /// takes the 7 seconds MainWindow's timeoutSetting gives this wait.
    /// </summary>
    class AlernDialog : CountdownDialog
    {
        public AlernDialog() : base(7)
        {
        }
    }
}
