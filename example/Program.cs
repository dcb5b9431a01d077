/*
 * Sets up a server with two senders on COM3 and two unit screens. It then lists the display's
 * senders with their broadcast flag, finds the first linked sender port, and checks and writes a
 * mapping dot on the receiving card there. The position found in the link step feeds the last two
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LCT.DataManager.CommonDataManager;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.UI;
using Stubs;

namespace LCT.Example
{
    /// <summary>
    /// Runs the library against the stand-in server from stubs/: one comm port with two 4-port
    /// senders, and a display of two unit screens.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            LCTServerStandIn server = new LCTServerStandIn();
            // 0x1104 gives 4 ports per sender in CustomTransform's table.
            server.EquipmentTable["COM3"] = new EquipmentInfo
            {
                EquipTypeCount = 2,
                ModuleID = 0x1104,
                EquipmentInfoList = { new EquipmentInfo { ModuleID = 0x1104 }, new EquipmentInfo { ModuleID = 0x1104 } }
            };
            // The first unit screen is on port 0 of sender 0, the second on port 1 of senders 0 and 1.
            LEDDisplayInfo[] screens = { new LEDDisplayInfo(), new LEDDisplayInfo() };
            screens[0].ScanBoardPositionList.AddRange(new[] { Card(0, 0, 0), Card(0, 0, 1) });
            screens[1].ScanBoardPositionList.AddRange(new[] { Card(0, 1, 0), Card(1, 1, 0) });
            foreach (ScanBoardPositionNew pos in screens.SelectMany(screen => screen.ScanBoardPositionList))
            {
                // Sender cards are keyed by comm port and sender index alone, so COM3|0 is added
                // again, and each AddCard empties its memory; that is why the link byte is written
                // only after this loop.
                server.AddCard(pos, false);
                server.AddCard(pos, true);
            }
            // Sender 0 has nothing on its ports; sender 1 has port 1 linked (link byte 31, bit 1).
            server.WriteMemory(Card(1, 0, 0), false, 0x02000000 + 31, new byte[] { 0x02 }, 0);

            PhysicalDisplayInfo display = new PhysicalDisplayInfo();
            display.LedInfoDic["COM3"] = new List<ILEDDisplayInfo>(screens);
            // The tests expect sender 0, shared by both screens, to print broadcast False, and
            // sender 1 to print True.
            foreach (SenderAddrInfo sender in new DisplayScreenCommon().GetPhysicalInfoDisjointKeys(new List<PhysicalDisplayInfo> { display }))
            {
                Console.WriteLine("Sender {0}|{1}: {2} receiving cards, broadcast {3}", sender.Commport, sender.SenderIndex, sender.LoadScannerCount, sender.IsBroadcastSend);
            }

            ScanBoardPositionNew first;
            // The link written above makes this sender 1, port 1, card 0, which the second screen
            // added as a receiving card.
            bool found = new HardWareFirstLink().GetFirstLinkScanBdPos(server, "COM3", out first);
            Console.WriteLine("First linked receiving card: {0} at {1}|{2}|{3}|{4}", found, first.SelectedPortName, first.SenderIndex, first.PortIndex, first.ScanBdIndex);

            Console.WriteLine("Receiving card free: {0}", HardwarePoll.CheckScannerIsFree(server, first, 2000, 50, 5));

            new DataMappingDotSrceen(server, first).SendMappingDataToScan(3, true, MappingDotSrceen.Red);
            // Reads back the two bytes just stored; per the mapping-dot test, the first is the
            // position, 3.
            Console.WriteLine("Mapping-dot setting on the card: {0}", BitConverter.ToString(server.ReadMemory(first, true, AddressMappingScanner.Scanner_MappingDotScreenAddr, 2, 0)));
        }

        private static ScanBoardPositionNew Card(int sender, int port, int scanner)
        {
            return new ScanBoardPositionNew { SelectedPortName = "COM3", SenderIndex = sender, PortIndex = port, ScanBdIndex = scanner };
        }
    }
}
