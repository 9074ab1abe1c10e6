namespace PirnterUtility.Tool
{
    //the result of connectToPrinter
    enum PrinterConnectStatus
    {
        failed = 0,
        connect = 1,
        timeout = 2
    }
}
