/*
 * Tests finding the first answering receiving card of a screen and polling a card's status
 * register. Cards answer only once added and read 0 until written.
 */
using LCT.DataManager.CommonDataManager;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.PollingScannerRegister;
using Stubs;
using Xunit;

namespace LCT.Tests
{
    public class ScannerPollingTests
    {
        // The polling accessor's status register: first byte 0 while the receiving card is free.
        private const uint StatusRegister = 0x0A000010;

        private static ScanBoardPositionNew Scanner(int sender, int port, int scanner)
        {
            return new ScanBoardPositionNew { SelectedPortName = "COM3", SenderIndex = sender, PortIndex = port, ScanBdIndex = scanner };
        }

        [Fact]
        public void GetAliveScan_ReturnsFirstScannerThatAnswers()
        {
            LCTServerStandIn server = new LCTServerStandIn();
            server.AddCard(Scanner(0, 0, 1), true);
            // Card (0,0,0) is never added, so the port-by-port walk skips it and stops at (0,0,1)
            // before it reaches port 1.
            server.AddCard(Scanner(0, 1, 0), true);
            LEDDisplayInfo screen = new LEDDisplayInfo();
            screen.ScanBoardPositionList.AddRange(new[] { Scanner(0, 0, 0), Scanner(0, 0, 1), Scanner(0, 1, 0) });

            PollingScannerRegisterAccessor.PackInfo alive = HardWareFirstLink.GetAliveScan(server, "COM3", screen);

            Assert.Equal("COM3|0|0|1", $"{alive.Com}|{alive.Sender}|{alive.Port}|{alive.Scanner}");
            // A new server has no cards, so nothing answers and the result is null.
            Assert.Null(HardWareFirstLink.GetAliveScan(new LCTServerStandIn(), "COM3", screen));
        }

        [Fact]
        public void CheckScannerIsFree_TrueForFreeScanner()
        {
            LCTServerStandIn server = new LCTServerStandIn();
            server.AddCard(Scanner(0, 1, 2), true);

            Assert.True(HardwarePoll.CheckScannerIsFree(server, Scanner(0, 1, 2), 2000, 10, 3));
        }

        [Fact]
        public void CheckScannerIsFree_FalseForBusyOrSilentScanner()
        {
            LCTServerStandIn server = new LCTServerStandIn();
            server.AddCard(Scanner(0, 1, 2), true);
            // A nonzero status byte keeps the card busy on every read.
            server.WriteMemory(Scanner(0, 1, 2), true, StatusRegister, new byte[] { 1 }, 0);

            Assert.False(HardwarePoll.CheckScannerIsFree(server, Scanner(0, 1, 2), 2000, 10, 3));
            // Card (0,1,3) was never added, so its reads fail; a silent card is expected to count
            // as not free as well.
            Assert.False(HardwarePoll.CheckScannerIsFree(server, Scanner(0, 1, 3), 2000, 10, 3));
        }
    }
}
