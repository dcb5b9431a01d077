/*
 * Tests reading port link state from sender card memory: one bit per port in the link bytes, a
 * port count taken from the sender model, and the choice of the first linked port. WithSenders
 * registers the sender cards and the COM3 equipment entry. Each test then writes link bytes
 * straight into sender memory.
 */
using System.Collections.Generic;
using LCT.DataManager.CommonDataManager;
using LCT.DataManager.CommonDataManager.Mode;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;
using Stubs;
using Xunit;

namespace LCT.Tests
{
    public class SenderPortLinkTests
    {
        // The accessor's link blocks: ports 0-15 in the low nibbles of bytes 31, 159, 294 and 295
        // of the block at LinkBlock, ports from 16 on at LinkBlock16.
        private const uint LinkBlock = 0x02000000;
        private const uint LinkBlock16 = 0x02010000;
        /// <summary>
        /// Maps to 4 ports in CustomTransform's table.
        /// </summary>
        private const ushort FourPortSender = 0x1104;

        /// <summary>
        /// Answers every read one byte short.
        /// </summary>
        private class ShortAnswerServer : LCTServerStandIn, ILCTServerBaseProxy
        {
            /// <summary>
            /// Re-implementing the interface sends calls made through ILCTServerBaseProxy here. The
            /// unqualified call below reaches the base class's public ReadMemory, so it does not
            /// recurse.
            /// </summary>
            byte[] ILCTServerBaseProxy.ReadMemory(ScanBoardPositionNew pos, bool toScanner, uint address, int length, int timeout)
            {
                return ReadMemory(pos, toScanner, address, length - 1, timeout);
            }
        }

        /// <summary>
        /// Generic so that a ShortAnswerServer comes back as its own type; every sender gets both
        /// an equipment entry and a card memory.
        /// </summary>
        private static T WithSenders<T>(T server, ushort moduleID, int senderCount) where T : LCTServerStandIn
        {
            EquipmentInfo port = new EquipmentInfo { EquipTypeCount = senderCount, ModuleID = moduleID };
            for (int i = 0; i < senderCount; i++)
            {
                port.EquipmentInfoList.Add(new EquipmentInfo { ModuleID = moduleID });
                server.AddCard(Sender(i), false);
            }
            server.EquipmentTable["COM3"] = port;
            return server;
        }

        private static ScanBoardPositionNew Sender(int senderIndex)
        {
            return new ScanBoardPositionNew { SelectedPortName = "COM3", SenderIndex = senderIndex };
        }

        private static void WriteLinkByte(LCTServerStandIn server, int senderIndex, uint address, byte value)
        {
            server.WriteMemory(Sender(senderIndex), false, address, new[] { value }, 0);
        }

        [Fact]
        public void GetSenderPortStatusByCom_ReadsLinkStateOfEverySender()
        {
            LCTServerStandIn server = WithSenders(new LCTServerStandIn(), FourPortSender, 2);
            // 0x05 sets bits 0 and 2, so ports 0 and 2 are linked.
            WriteLinkByte(server, 0, LinkBlock + 31, 0x05);
            // 0xF8 has only bit 3 in its low nibble, so only port 3 of this 4-port sender is
            // linked.
            WriteLinkByte(server, 1, LinkBlock + 31, 0xF8);

            Assert.True(new SenderPortLinkAccessor(server).GetSenderPortStatusByCom("COM3", out List<SenderLinkStatus> relist));

            Assert.Equal(new[] { 0, 1 }, relist.ConvertAll(s => s.SenderIndex));
            Assert.Equal(new[] { true, false, true, false }, relist[0].LinkList);
            Assert.Equal(new[] { false, false, false, true }, relist[1].LinkList);
        }

        [Fact]
        public void GetSenderLinkList_ReadsPortsBeyondSixteenFromTheSecondBlock()
        {
            LCTServerStandIn server = WithSenders(new LCTServerStandIn(), 0x1114, 2);
            // Byte 295 holds ports 12 to 15, so bit 3 marks port 15.
            WriteLinkByte(server, 1, LinkBlock + 295, 0x08);
            // 0x0A sets bits 1 and 3 of the second block, which are ports 17 and 19.
            WriteLinkByte(server, 1, LinkBlock16, 0x0A);

            List<bool> links = new HardWareFirstLink().GetSenderLinkList(server, "COM3", 1);

            bool[] expected = new bool[20];
            expected[15] = expected[17] = expected[19] = true;
            Assert.Equal(expected, links);
        }

        [Fact]
        public void GetSenderLinkList_Module29442HasTwoPortsAndUnknownPortGivesNull()
        {
            LCTServerStandIn server = WithSenders(new LCTServerStandIn(), 29442, 1);
            // All four low bits are set, but this model is expected to report only ports 0 and 1.
            WriteLinkByte(server, 0, LinkBlock + 31, 0x0F);

            Assert.Equal(new[] { true, true }, new HardWareFirstLink().GetSenderLinkList(server, "COM3", 0));
            // COM9 has no equipment entry.
            Assert.Null(new HardWareFirstLink().GetSenderLinkList(server, "COM9", 0));
        }

        [Fact]
        public void GetSenderPortStatusByCom_WrongLengthAnswerLeavesAllPortsFalse()
        {
            ShortAnswerServer server = WithSenders(new ShortAnswerServer(), FourPortSender, 1);
            WriteLinkByte(server, 0, LinkBlock + 31, 0x0F);

            // A read that comes back one byte short is expected to leave every port unlinked,
            // while the call still returns true.
            Assert.True(new SenderPortLinkAccessor(server).GetSenderPortStatusByCom("COM3", out List<SenderLinkStatus> relist));

            Assert.Equal(new[] { false, false, false, false }, relist[0].LinkList);
        }

        [Fact]
        public void GetFirstLinkScanBdPos_FindsFirstSenderWithLinkedPort()
        {
            LCTServerStandIn server = WithSenders(new LCTServerStandIn(), FourPortSender, 3);
            // Sender 0 stays all zero, sender 1 links port 2 and sender 2 links port 0. The lower
            // sender wins over the lower port, giving 1|2|0.
            WriteLinkByte(server, 1, LinkBlock + 31, 0x04);
            WriteLinkByte(server, 2, LinkBlock + 31, 0x01);
            HardWareFirstLink firstLink = new HardWareFirstLink();

            Assert.True(firstLink.GetFirstLinkScanBdPos(server, "COM3", out ScanBoardPositionNew pos));
            // The overload taking an int, 3 here, is expected to find the same position.
            ScanBoardPositionNew posByCount = firstLink.GetFirstLinkScanBdPos(server, "COM3", 3);

            foreach (ScanBoardPositionNew found in new[] { pos, posByCount })
            {
                Assert.Equal("COM3|1|2|0", $"{found.SelectedPortName}|{found.SenderIndex}|{found.PortIndex}|{found.ScanBdIndex}");
            }
        }

        [Fact]
        public void GetFirstLinkScanBdPos_FindsNothingWithoutLinkOrForUnknownPort()
        {
            LCTServerStandIn server = WithSenders(new LCTServerStandIn(), FourPortSender, 2);
            HardWareFirstLink firstLink = new HardWareFirstLink();

            // With no link bytes written, every port reads 0 and nothing is found.
            Assert.False(firstLink.GetFirstLinkScanBdPos(server, "COM3", out ScanBoardPositionNew _));
            Assert.False(firstLink.GetFirstLinkScanBdPos(server, "COM9", out ScanBoardPositionNew _));
            // When nothing is linked, this overload returns a position with no port name rather
            // than null.
            Assert.Null(firstLink.GetFirstLinkScanBdPos(server, "COM3", 2).SelectedPortName);
        }
    }
}
