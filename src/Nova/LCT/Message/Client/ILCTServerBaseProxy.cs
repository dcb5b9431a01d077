using System.Collections.Generic;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;

namespace Nova.LCT.Message.Client
{
    /// <summary>
    /// Connection to the server that talks to the sender cards and the receiving cards behind
    /// them. The caller hands it in.
    /// </summary>
    public interface ILCTServerBaseProxy
    {
        /// <summary>
        /// Equipment on each comm port, keyed by the comm port name.
        /// </summary>
        Dictionary<string, EquipmentInfo> EquipmentTable { get; }

        /// <summary>
        /// Reads length bytes at address from the sender card at pos, or from the receiving card
        /// at pos when toScanner is true. Returns null when the card gives no answer within
        /// timeout milliseconds.
        /// </summary>
        byte[] ReadMemory(ScanBoardPositionNew pos, bool toScanner, uint address, int length, int timeout);

        /// <summary>
        /// Writes data at address to the sender card at pos, or to the receiving card at pos when
        /// toScanner is true. Returns false when the card gives no answer within timeout
        /// milliseconds.
        /// </summary>
        bool WriteMemory(ScanBoardPositionNew pos, bool toScanner, uint address, byte[] data, int timeout);
    }
}
