/*
 * Derives a unit screen's receiving-card counts per sender and per sender port from its list of
 * card positions.
 */
using System.Collections.Generic;
using System.Linq;
using LCT.Utils.Models;

namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>
    /// A unit screen given by the positions (sender, port, scanner index) of its receiving cards.
    /// </summary>
    public class LEDDisplayInfo : ILEDDisplayInfo
    {
        public List<ScanBoardPositionNew> ScanBoardPositionList { get; set; } = new List<ScanBoardPositionNew>();

        public void GetScreenSenderAddrInfo(out List<ScreenSenderAddrInfo> senderAddrInfoList)
        {
            // GroupBy keeps first-appearance order: positions (0,0,0), (0,0,1) and (1,0,0) give
            // sender 0 with 2 cards, then sender 1 with 1.
            senderAddrInfoList = ScanBoardPositionList.GroupBy(pos => pos.SenderIndex)
                .Select(group => new ScreenSenderAddrInfo { SenderIndex = group.Key, LoadScannerCount = group.Count() })
                .ToList();
        }

        public void GetScreenPortAddrInfo(out List<ScreenPortAddrInfo> portAddrInfoList)
        {
            // The anonymous key compares by value, so cards group per sender-and-port pair; an
            // empty list gives an empty result.
            portAddrInfoList = ScanBoardPositionList.GroupBy(pos => new { pos.SenderIndex, pos.PortIndex })
                .Select(group => new ScreenPortAddrInfo { SenderIndex = group.Key.SenderIndex, PortIndex = group.Key.PortIndex, LoadScannerCount = group.Count() })
                .ToList();
        }
    }
}
