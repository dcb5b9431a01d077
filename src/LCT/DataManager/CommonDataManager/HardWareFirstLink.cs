/*
 * Finds where scan boards are reachable on a communication port by asking the server, through the
 * given proxy, for sender link states and alive scan boards. Each synchronous wrapper starts an
 * asynchronous accessor call and blocks on an AutoResetEvent until the callback signals or a
 * timeout passes. It then returns whatever the callback has written by that point.
 * GetFirstLinkScanBdPos walks sender indexes from 0 and calls GetSenderLink on each, so the first
 * sender with a linked port wins, with the scan board index set to 0.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LCT.DataManager.CommonDataManager.Mode;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.HWConfigAccessor;
using Nova.LCT.GigabitSystem.PollingScannerRegister;
using Nova.LCT.Message.Client;

namespace LCT.DataManager.CommonDataManager
{
    /// <summary>
    /// 下放第一级别定位扫描板
    /// </summary>
    public class HardWareFirstLink
    {
        /// <summary>
        /// Tries senders 0 to senderCount - 1. If none reports a linked port, the returned position
        /// keeps its default values instead of being null. Each GetSenderLink call can block for up
        /// to one second, so the loop can take about senderCount seconds.
        /// </summary>
        public ScanBoardPositionNew GetFirstLinkScanBdPos(ILCTServerBaseProxy serverProxy,string selectedPortName,int senderCount)
        {
            ScanBoardPositionNew spNew = new ScanBoardPositionNew();
            for (int senderIndex = 0; senderIndex < senderCount; senderIndex++)
            {
                int portIndex = GetSenderLink(serverProxy,selectedPortName, senderIndex);
                if (portIndex != -1)
                {
                    spNew.SelectedPortName = selectedPortName;
                    spNew.SenderIndex = senderIndex;
                    spNew.PortIndex = portIndex;
                    spNew.ScanBdIndex = 0;
                    return spNew;
                }
            }
            return spNew;
        }

        /// <summary>
        /// Runs the same search, but takes the sender count from EquipTypeCount of the port's
        /// EquipmentTable entry, and the bool tells whether a linked port was found. A missing
        /// proxy, table or port returns false with an empty position.
        /// </summary>
        public bool GetFirstLinkScanBdPos(ILCTServerBaseProxy serverProxy, string selectedPortName, out ScanBoardPositionNew scanBoardPositionNew)
        {
            scanBoardPositionNew = new ScanBoardPositionNew();

            if (serverProxy == null || serverProxy.EquipmentTable == null || !serverProxy.EquipmentTable.ContainsKey(selectedPortName))
            {
                return false;
            }
            int senderCount = serverProxy.EquipmentTable[selectedPortName].EquipTypeCount;
            for (int senderIndex = 0; senderIndex < senderCount; senderIndex++)
            {
                int portIndex = GetSenderLink(serverProxy, selectedPortName, senderIndex);
                if (portIndex != -1)
                {
                    scanBoardPositionNew.SelectedPortName = selectedPortName;
                    scanBoardPositionNew.SenderIndex = senderIndex;
                    scanBoardPositionNew.PortIndex = portIndex;
                    scanBoardPositionNew.ScanBdIndex = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null at once for an empty port name or a null display. It also returns null when
        /// GetFirstAliveScan does not answer within 20 seconds.
        /// </summary>
        public static PollingScannerRegisterAccessor.PackInfo GetAliveScan(ILCTServerBaseProxy serverProxy, string selectedPortName, ILEDDisplayInfo ledDisplay)
        {
            AutoResetEvent locker = new AutoResetEvent(false);
            PollingScannerRegisterAccessor accessor = new PollingScannerRegisterAccessor(serverProxy);
           
            PollingScannerRegisterAccessor.PackInfo linkInfo = null;
            if (string.IsNullOrEmpty(selectedPortName) || ledDisplay==null)
            {
                return null;
            }
            accessor.GetFirstAliveScan(selectedPortName, ledDisplay).Then(aliveScan =>
                {
                    linkInfo = aliveScan;
                    locker.Set();
                }
            );
            // A handle that timed out may still be set later, so only a signalled one is released.
            if (locker.WaitOne(20000,false))
            {
                locker.Dispose();
            }

            return linkInfo;
        }

        /// <summary>
        /// 获取指定发送卡扫描卡连接的第一个端口
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="selectedPortName"></param>
        /// <param name="sendindex"></param>
        /// <returns></returns>
        public static int GetSenderLink(ILCTServerBaseProxy serverProxy, string selectedPortName, int sendindex)
        {
            SenderPortLinkStatusAccessor accessor = new SenderPortLinkStatusAccessor(serverProxy);
            int portIndex = -1;
            AutoResetEvent locker = new AutoResetEvent(false);
            // portIndex becomes the index of the first true flag in LinkList, or -1 when no port
            // is linked.
            accessor.GetSenderPortLinkStateByComSenderIndex(
                selectedPortName, sendindex, (List<SenderPortStatus> relist) =>
                {
                    foreach (var item in relist)
                    {
                        portIndex = item.LinkList.IndexOf(true);
                    }
                    // Set once all statuses are read, so portIndex holds the last status in relist.
                    locker.Set();
                });
            // On a one-second timeout the result is whatever the callback has written so far,
            // which is -1 if it has not run.
            if (locker.WaitOne(1000))
            {
                locker.Dispose();
            }
            
            return portIndex;
        }

        /// <summary>
        /// 获取指定发送卡扫描卡连接的端口列表
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="selectedPortName"></param>
        /// <param name="sendindex"></param>
        /// <returns></returns>
        public List<bool> GetSenderLinkList(ILCTServerBaseProxy serverProxy, string selectedPortName, int sendindex)
        {
            // Reads link flags synchronously through SenderPortLinkAccessor and returns the flags
            // of the first status. It returns null when the read fails, returns no status or
            // throws.
            try
            {
                SenderPortLinkAccessor accessor = new SenderPortLinkAccessor(serverProxy);
                List<SenderLinkStatus> plist;
                if (accessor.GetSenderPortLinkBySender(selectedPortName, sendindex, out plist) && plist?.Count > 0)
                {
                    return plist[0].LinkList;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
