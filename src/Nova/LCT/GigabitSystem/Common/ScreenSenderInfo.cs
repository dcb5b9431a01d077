using System.Collections.Generic;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// The sender cards of one unit screen on one comm port.
    /// </summary>
    public class ScreenSenderInfo
    {
        public string Commport { get; set; }
        public List<ScreenSenderAddrInfo> ScreenSenderAddrInfoList { get; set; }
    }
}
