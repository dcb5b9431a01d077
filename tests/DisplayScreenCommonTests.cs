/*
 * Tests how DisplayScreenCommon merges the unit screens of a physical display: which senders get
 * the broadcast flag, and the per-comm-port sender and port lists built from each screen's counts.
 * The fixture's positions carry no port name, so the COM3 in the results comes from the LedInfoDic
 * key.
 */
using System.Collections.Generic;
using System.Linq;
using LCT.DataManager.CommonDataManager;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Xunit;

namespace LCT.Tests
{
    public class DisplayScreenCommonTests
    {
        /// <summary>
        /// Two unit screens on COM3. Both use sender 0; the first also uses sender 1, the second
        /// sender 2.
        /// </summary>
        private static PhysicalDisplayInfo TwoScreenDisplay()
        {
            PhysicalDisplayInfo display = new PhysicalDisplayInfo();
            display.LedInfoDic["COM3"] = new List<ILEDDisplayInfo>
            {
                Screen((0, 0, 0), (0, 0, 1), (1, 0, 0)),
                Screen((0, 1, 0), (2, 0, 0), (2, 1, 0))
            };
            return display;
        }

        private static LEDDisplayInfo Screen(params (int Sender, int Port, int Scanner)[] cards)
        {
            LEDDisplayInfo screen = new LEDDisplayInfo();
            screen.ScanBoardPositionList.AddRange(cards.Select(card => new ScanBoardPositionNew { SenderIndex = card.Sender, PortIndex = card.Port, ScanBdIndex = card.Scanner }));
            return screen;
        }

        [Fact]
        public void GetPhysicalInfoDisjointKeys_BroadcastsOnlySendersOfOneScreen()
        {
            DisplayScreenCommon common = new DisplayScreenCommon();

            List<SenderAddrInfo> senders = common.GetPhysicalInfoDisjointKeys(new List<PhysicalDisplayInfo> { TwoScreenDisplay() });

            // Sender 0 serves both screens and is expected with broadcast False and count 2, not
            // the 3 cards it loads over both screens; senders 1 and 2 each serve one screen.
            Assert.Equal(new[] { "COM3|0|2|False", "COM3|1|1|True", "COM3|2|2|True" },
                senders.Select(s => $"{s.Commport}|{s.SenderIndex}|{s.LoadScannerCount}|{s.IsBroadcastSend}"));
            // Null or empty input is expected to give an empty list, not an exception.
            Assert.Empty(common.GetPhysicalInfoDisjointKeys(null));
            Assert.Empty(common.GetPhysicalInfoDisjointKeys(new List<PhysicalDisplayInfo>()));
        }

        [Fact]
        public void GetAllScreenSenderAddr_GroupsSendersOfAllScreensByCommPort()
        {
            DisplayScreenCommon common = new DisplayScreenCommon();
            PhysicalDisplayInfo display = TwoScreenDisplay();

            Dictionary<string, List<ScreenSenderAddrInfo>> senderDic = common.GetAllScreenSenderAddrDic(display);
            List<ScreenSenderInfo> senderList = common.GetAllScreenSenderAddrList(display);

            // Screen lists are joined in screen order without merging, so sender 0 appears twice:
            // 0:2 from the first screen and 0:1 from the second.
            Assert.Equal(new[] { "0:2", "1:1", "0:1", "2:2" }, senderDic["COM3"].Select(s => $"{s.SenderIndex}:{s.LoadScannerCount}"));
            // The list keeps one entry per screen, each with its own senders.
            Assert.Equal(new[] { "COM3:0,1", "COM3:0,2" },
                senderList.Select(s => s.Commport + ":" + string.Join(",", s.ScreenSenderAddrInfoList.Select(a => a.SenderIndex))));
            Assert.Empty(common.GetAllScreenSenderAddrDic(null));
        }

        [Fact]
        public void GetAllScreenPortAddrDic_GroupsPortsOfAllScreensByCommPort()
        {
            Dictionary<string, List<ScreenPortAddrInfo>> portDic = new DisplayScreenCommon().GetAllScreenPortAddrDic(TwoScreenDisplay());

            // One entry per screen port, in screen order: 0:0 with 2 cards and 1:0 from the first
            // screen, then the second screen's three ports.
            Assert.Equal(new[] { "0:0:2", "1:0:1", "0:1:1", "2:0:1", "2:1:1" },
                portDic["COM3"].Select(p => $"{p.SenderIndex}:{p.PortIndex}:{p.LoadScannerCount}"));
        }
    }
}
