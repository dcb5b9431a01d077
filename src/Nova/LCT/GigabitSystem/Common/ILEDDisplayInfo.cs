using System.Collections.Generic;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A unit screen. Each call returns a new list.
    /// </summary>
    public interface ILEDDisplayInfo
    {
        /// <summary>
        /// One entry per sender card, with the number of receiving cards it loads.
        /// </summary>
        void GetScreenSenderAddrInfo(out List<ScreenSenderAddrInfo> senderAddrInfoList);

        /// <summary>
        /// One entry per sender port, with the number of receiving cards on that port.
        /// </summary>
        void GetScreenPortAddrInfo(out List<ScreenPortAddrInfo> portAddrInfoList);
    }
}
