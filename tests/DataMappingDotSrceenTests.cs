/*
 * Checks the mapping-dot command by reading back the two bytes it leaves at the receiving card's
 * mapping-dot address.
 */
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.UI;
using Stubs;
using Xunit;

namespace LCT.Tests
{
    public class DataMappingDotSrceenTests
    {
        [Fact]
        public void SendMappingDataToScan_WritesPositionAndColourToTheScanner()
        {
            LCTServerStandIn server = new LCTServerStandIn();
            ScanBoardPositionNew scanner = new ScanBoardPositionNew { SelectedPortName = "COM3", SenderIndex = 1, PortIndex = 2, ScanBdIndex = 3 };
            // Without this the server would not answer: writes would fail and reads would return
            // null.
            server.AddCard(scanner, true);
            DataMappingDotSrceen mappingDot = new DataMappingDotSrceen(server, scanner);

            mappingDot.SendMappingDataToScan(5, true, MappingDotSrceen.Green);
            Assert.Equal(new byte[] { 5, 0x82 }, server.ReadMemory(scanner, true, AddressMappingScanner.Scanner_MappingDotScreenAddr, 2, 0));

            // Writes the same two bytes again, so the assertion sees only the second call's
            // position and colour byte.
            mappingDot.SendMappingDataToScan(6, false, MappingDotSrceen.Blue);
            Assert.Equal(new byte[] { 6, 0xC4 }, server.ReadMemory(scanner, true, AddressMappingScanner.Scanner_MappingDotScreenAddr, 2, 0));
        }
    }
}
