namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A sender card of a unit screen and the number of receiving cards it loads.
    /// </summary>
    public class ScreenSenderAddrInfo
    {
        public int SenderIndex { get; set; }
        public int LoadScannerCount { get; set; }
    }
}
