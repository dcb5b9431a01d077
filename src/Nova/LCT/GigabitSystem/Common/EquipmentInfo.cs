using System.Collections.Generic;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// Equipment on one comm port: the sender model and one entry per sender card.
    /// </summary>
    public class EquipmentInfo
    {
        /// <summary>
        /// Number of sender cards on the comm port.
        /// </summary>
        public int EquipTypeCount { get; set; }
        public List<EquipmentInfo> EquipmentInfoList { get; set; } = new List<EquipmentInfo>();
        public ushort ModuleID { get; set; }
    }
}
