namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A sender port of a unit screen; LoadScannerCount counts the receiving cards on that port.
    /// </summary>
    public class ScreenPortAddrInfo : ScreenSenderAddrInfo
    {
        public int PortIndex { get; set; }
    }
}
