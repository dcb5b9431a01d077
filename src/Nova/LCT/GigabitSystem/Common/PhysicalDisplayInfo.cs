using System.Collections.Generic;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A physical display: its unit screens, grouped by the comm port that drives them.
    /// </summary>
    public class PhysicalDisplayInfo
    {
        public Dictionary<string, List<ILEDDisplayInfo>> LedInfoDic { get; set; } = new Dictionary<string, List<ILEDDisplayInfo>>();
    }
}
