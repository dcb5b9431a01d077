using System;
using System.Collections.Generic;
using System.Threading;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;
using Promises;

namespace Nova.LCT.GigabitSystem.PollingScannerRegister
{
    /// <summary>
    /// Polls the status register of receiving cards.
    /// </summary>
    public class PollingScannerRegisterAccessor
    {
        /// <summary>
        /// Status register of a receiving card: its first byte is 0 while the card is free.
        /// </summary>
        private const uint ScannerStatusAddress = 0x0A000010;
        private readonly ILCTServerBaseProxy _serverProxy;

        public class PackInfo
        {
            public string Com { get; set; }
            public byte Sender { get; set; }
            public byte Port { get; set; }
            public ushort Scanner { get; set; }
        }

        public PollingScannerRegisterAccessor(ILCTServerBaseProxy proxy)
        {
            this._serverProxy = proxy;
        }

        /// <summary>
        /// Walks the unit screen's receiving cards port by port (cards 0 to LoadScannerCount - 1)
        /// and resolves with the first that answers, or with null when none does.
        /// </summary>
        public Promise<PackInfo> GetFirstAliveScan(string com, ILEDDisplayInfo ledDisplay)
        {
            Promise<PackInfo> promise = new Promise<PackInfo>();
            List<ScreenPortAddrInfo> portList;
            ledDisplay.GetScreenPortAddrInfo(out portList);
            foreach (ScreenPortAddrInfo portInfo in portList)
            {
                for (int scanner = 0; scanner < portInfo.LoadScannerCount; scanner++)
                {
                    PackInfo packInfo = new PackInfo() { Com = com, Sender = (byte)portInfo.SenderIndex, Port = (byte)portInfo.PortIndex, Scanner = (ushort)scanner };
                    if (ReadStatus(_serverProxy, packInfo) != null)
                    {
                        promise.Resolve(packInfo);
                        return promise;
                    }
                }
            }
            promise.Resolve(null);
            return promise;
        }

        /// <summary>
        /// On a pool thread, reads the card's status register up to count times, interval
        /// milliseconds apart. Resolves OK once the card is free and Busy when it never was;
        /// rejects when the card does not answer.
        /// </summary>
        public Promise<CheckResult> ExcuteCheck(ILCTServerBaseProxy proxy, PackInfo packInfo, int interval, int count)
        {
            Promise<CheckResult> promise = new Promise<CheckResult>();
            ThreadPool.QueueUserWorkItem(state =>
            {
                for (int i = 0; i < count; i++)
                {
                    if (i > 0)
                    {
                        Thread.Sleep(interval);
                    }
                    byte[] status = ReadStatus(proxy, packInfo);
                    if (status == null)
                    {
                        promise.Reject(new Exception(string.Format("Scanner {0}-{1}-{2}-{3} does not answer", packInfo.Com, packInfo.Sender, packInfo.Port, packInfo.Scanner)));
                        return;
                    }
                    if (status[0] == 0)
                    {
                        promise.Resolve(CheckResult.OK);
                        return;
                    }
                }
                promise.Resolve(CheckResult.Busy);
            });
            return promise;
        }

        private static byte[] ReadStatus(ILCTServerBaseProxy proxy, PackInfo packInfo)
        {
            ScanBoardPositionNew pos = new ScanBoardPositionNew()
            {
                SelectedPortName = packInfo.Com,
                SenderIndex = packInfo.Sender,
                PortIndex = packInfo.Port,
                ScanBdIndex = packInfo.Scanner
            };
            return MarsDataSend.ReceiveCommandByScanner(proxy, pos, ScannerStatusAddress, "", 1);
        }
    }
}
