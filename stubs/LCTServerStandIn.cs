// Stand-in for the server connection (ILCTServerBaseProxy) and the sender and receiving cards
// behind it, which are not part of this library. Each card added is a byte memory that writes go
// to and reads come from (bytes never written read as 0); a card that was never added does not
// answer. The caller fills EquipmentTable. Used by the example and the tests.
using System.Collections.Generic;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;

namespace Stubs
{
    public class LCTServerStandIn : ILCTServerBaseProxy
    {
        private readonly Dictionary<string, Dictionary<uint, byte>> _cardMemory = new Dictionary<string, Dictionary<uint, byte>>();

        public Dictionary<string, EquipmentInfo> EquipmentTable { get; } = new Dictionary<string, EquipmentInfo>();

        /// <summary>
        /// Adds the sender card at pos (comm port and sender index), or the receiving card at pos
        /// when isScanner is true.
        /// </summary>
        public void AddCard(ScanBoardPositionNew pos, bool isScanner)
        {
            _cardMemory[CardKey(pos, isScanner)] = new Dictionary<uint, byte>();
        }

        public byte[] ReadMemory(ScanBoardPositionNew pos, bool toScanner, uint address, int length, int timeout)
        {
            Dictionary<uint, byte> memory;
            if (!_cardMemory.TryGetValue(CardKey(pos, toScanner), out memory))
            {
                return null;
            }
            byte[] data = new byte[length];
            for (int i = 0; i < length; i++)
            {
                memory.TryGetValue(address + (uint)i, out data[i]);
            }
            return data;
        }

        public bool WriteMemory(ScanBoardPositionNew pos, bool toScanner, uint address, byte[] data, int timeout)
        {
            Dictionary<uint, byte> memory;
            if (!_cardMemory.TryGetValue(CardKey(pos, toScanner), out memory))
            {
                return false;
            }
            for (int i = 0; i < data.Length; i++)
            {
                memory[address + (uint)i] = data[i];
            }
            return true;
        }

        private static string CardKey(ScanBoardPositionNew pos, bool isScanner)
        {
            string senderKey = pos.SelectedPortName + "|" + pos.SenderIndex;
            return isScanner ? senderKey + "|" + pos.PortIndex + "|" + pos.ScanBdIndex : senderKey;
        }
    }
}
