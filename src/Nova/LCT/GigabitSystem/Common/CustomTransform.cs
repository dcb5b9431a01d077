using System.Collections.Generic;

namespace Nova.LCT.GigabitSystem.Common
{
    public static class CustomTransform
    {
        /// <summary>
        /// Number of output ports of each sender model, by module ID.
        /// </summary>
        private static readonly Dictionary<int, int> PortNumberTable = new Dictionary<int, int>
        {
            { 0x1102, 2 },
            { 0x1104, 4 },
            { 0x1108, 8 },
            { 0x1110, 16 },
            { 0x1114, 20 }
        };

        /// <summary>
        /// Returns the port count of the sender model, or 0 for an unknown model.
        /// </summary>
        public static int GetPortNumber(int moduleID)
        {
            int portNumber;
            return PortNumberTable.TryGetValue(moduleID, out portNumber) ? portNumber : 0;
        }
    }
}
