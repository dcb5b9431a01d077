using LCT.Utils.Models;
using Nova.LCT.Message.Client;

namespace LCT.DataManager.TGDataManager
{
    /// <summary>
    /// Reads and writes card memory through the server connection. commandName names the command
    /// and does not change what is sent.
    /// </summary>
    public static class MarsDataSend
    {
        /// <summary>
        /// Reads length bytes at address from the sender card at pos, waiting up to timeout times
        /// multiple milliseconds. Returns null when the sender does not answer.
        /// </summary>
        public static byte[] ReceiveCommandBySender(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew pos, uint address, string commandName,
            int length, int timeout = SendTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, int multiple = 1)
        {
            return serverProxy.ReadMemory(pos, false, address, length, timeout * multiple);
        }

        /// <summary>
        /// Reads length bytes at address from the receiving card at pos. Returns null when it does
        /// not answer.
        /// </summary>
        public static byte[] ReceiveCommandByScanner(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew pos, uint address, string commandName, int length)
        {
            return serverProxy.ReadMemory(pos, true, address, length, SendTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT);
        }

        /// <summary>
        /// Writes data at address to the receiving card at pos. Returns false when it does not
        /// answer.
        /// </summary>
        public static bool SendCommandByScanner(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew pos, uint address, string commandName, byte[] data)
        {
            return serverProxy.WriteMemory(pos, true, address, data, SendTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT);
        }
    }
}
