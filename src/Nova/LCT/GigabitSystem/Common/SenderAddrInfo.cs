namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A sender card of a physical display, and whether it can be reached by broadcast.
    /// </summary>
    public class SenderAddrInfo
    {
        public string Commport { get; set; }
        public int SenderIndex { get; set; }
        public int LoadScannerCount { get; set; }
        public bool IsBroadcastSend { get; set; }
    }
}
