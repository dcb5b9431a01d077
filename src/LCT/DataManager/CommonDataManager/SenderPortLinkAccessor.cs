/*
 * Reads which output ports of a sender are linked by querying the hardware through MarsDataSend.
 * Both public methods pick senders for one communication port from the proxy's EquipmentTable.
 * They build one SenderLinkStatus per sender, with all flags false and sized by
 * GetSenderPortCount. ReadSenderPortStatus then fills those flags in place from fixed bytes of a
 * 512-byte block, four port flags per byte in the low nibble. Senders with more than 16 ports need
 * an extra read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LCT.DataManager.CommonDataManager.Mode;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.Message.Client;

namespace LCT.DataManager.CommonDataManager
{
    public class SenderPortLinkAccessor
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        /// <summary>
        /// The parser depends on these values: a 512-byte read at SenderLinkAddress holds the first
        /// 16 flags at the four group indexes below, and SenderLinkAddress16 holds the rest.
        /// </summary>
        private readonly uint SenderLinkAddress = 0X02000000;
        private readonly int LinkStateLength = 512;
        private readonly uint SenderLinkAddress16 = 0X02010000;
        private readonly int FirstGroupLinkIndex = 31;
        private readonly int SecondGroupLinkIndex = 159;
        private readonly int ThirdGroupLinkIndex = 294;
        private readonly int FourthGroupLinkIndex = 295;
        public SenderPortLinkAccessor(ILCTServerBaseProxy proxy)
        {
            this._serverProxy = proxy;
        }
        /// <summary>
        /// relist is always non-null. The sender is chosen by its position in EquipmentInfoList,
        /// counting from 0; an index past the end leaves relist empty, and the method returns
        /// false.
        /// </summary>
        public bool GetSenderPortLinkBySender(string com, int senderindex, out List<SenderLinkStatus> relist)
        {
            relist = new List<SenderLinkStatus>();
            if (_serverProxy == null || _serverProxy.EquipmentTable == null || _serverProxy.EquipmentTable.Count < 1)
            {
                return false;
            }
            foreach (KeyValuePair<string, EquipmentInfo> oneitem in _serverProxy.EquipmentTable)
            {
                if (oneitem.Key != com)
                {
                    continue;
                }
                int sendindex = 0;
                if (oneitem.Value.EquipmentInfoList != null && oneitem.Value.EquipmentInfoList.Count >= 1)
                {
                    foreach (EquipmentInfo item in oneitem.Value.EquipmentInfoList)
                    {
                        if (sendindex != senderindex)
                        {
                            sendindex++;
                            continue;
                        }
                        List<SenderLinkStatus> senderLinkList = MakeSenderPortLinkList(oneitem.Value, sendindex, oneitem.Key);
                        if (senderLinkList != null && senderLinkList.Count > 0)
                        {
                            relist.AddRange(senderLinkList);
                        }
                        sendindex++;
                    }
                }
            }
            return ReadSenderPortStatus(relist);
        }

        /// <summary>
        /// Works like GetSenderPortLinkBySender, but builds a status for every sender on the port,
        /// in list order.
        /// </summary>
        public bool GetSenderPortStatusByCom(string com, out List<SenderLinkStatus> relist)
        {
            relist = new List<SenderLinkStatus>();
            if (_serverProxy == null || _serverProxy.EquipmentTable == null || _serverProxy.EquipmentTable.Count < 1)
            {
                return false;
            }
            foreach (KeyValuePair<string, EquipmentInfo> oneitem in _serverProxy.EquipmentTable)
            {
                if (oneitem.Key != com)
                {
                    continue;
                }
                if (oneitem.Value.EquipmentInfoList != null && oneitem.Value.EquipmentInfoList.Count >= 1)
                {
                    int sendindex = 0;
                    foreach (EquipmentInfo item in oneitem.Value.EquipmentInfoList)
                    {
                        List<SenderLinkStatus> senderLinkList = MakeSenderPortLinkList(oneitem.Value, sendindex, oneitem.Key);
                        if (senderLinkList != null && senderLinkList.Count > 0)
                        {
                            relist.AddRange(senderLinkList);
                        }
                        sendindex++;
                    }
                }
            }
            return ReadSenderPortStatus(relist);
        }
        /// <summary>
        /// Always returns a one-element list. Its status starts with count flags all false, which
        /// ReadSenderPortStatus later overwrites.
        /// </summary>
        private List<SenderLinkStatus> MakeSenderPortLinkList(EquipmentInfo einfo, int sendindex, string com)
        {
            List<SenderLinkStatus> senderlist = new List<SenderLinkStatus>();
            int count = GetSenderPortCount(einfo);
            List<bool> ls = new List<bool>();
            for (int i = 0; i < count; i++)
            {
                ls.Add(false);
            }
            senderlist.Add(new SenderLinkStatus
            {
                Com = com,
                SenderIndex = sendindex,
                LinkList = ls
            });
            return senderlist;
        }

        /// <summary>盒子时端口数量为2
        /// 
        /// </summary>
        /// <param name="einfo"></param>
        /// <returns></returns>
        private int GetSenderPortCount(EquipmentInfo einfo)
        {
            // ModuleID 29442 is fixed at two ports; every other ID gets its count from
            // CustomTransform.GetPortNumber.
            if (einfo.ModuleID == 29442)
            {
                return 2;
            }
            return CustomTransform.GetPortNumber(einfo.ModuleID);
        }

        private bool ReadSenderPortStatus(List<SenderLinkStatus> readSendList)
        {
            // Only the first status is checked for a usable LinkList. Reading stops at the first
            // sender whose read returns null and returns false, while statuses read before it keep
            // their new flags.
            if (readSendList == null || readSendList.Count < 1 || readSendList[0].LinkList == null || readSendList[0].LinkList.Count < 1)
            {
                return false;
            }
            foreach (SenderLinkStatus item in readSendList)
            {
                ScanBoardPositionNew spos = new ScanBoardPositionNew()
                {
                    SelectedPortName = item.Com,
                    SenderIndex = item.SenderIndex,
                    PortIndex = 0,
                    ScanBdIndex = 0
                };
                // Each sender is addressed at port 0 and scan board 0. ParseSenderLinkState gives
                // 16 flags only when exactly LinkStateLength bytes come back, and none otherwise.
                byte[] linkstatusbyte = MarsDataSend.ReceiveCommandBySender(_serverProxy, spos,
                     SenderLinkAddress, "", LinkStateLength, SendTimeOut.SENDER_SIMPLYCOMMAND_TIMEOUT, SendTimeOutMulyiple.TIMEOUT_MULTIPLE_TEN);
                if (linkstatusbyte == null)
                {
                    return false;
                }
                List<bool> linkstatus = ParseSenderLinkState(linkstatusbyte);
                // A sender with more than 16 ports needs (count - 16) / 4 + 1 extra bytes, with
                // four flags in each. For example, 20 ports read 2 bytes, giving 8 more flags and
                // 24 in total.
                if (item.LinkList.Count > 16)
                {
                    byte[] highPortLinkState = MarsDataSend.ReceiveCommandBySender(_serverProxy, spos,
                        SenderLinkAddress16, "", (item.LinkList.Count - 16) / 4 + 1);
                    if (highPortLinkState == null)
                    {
                        return false;
                    }
                    for (int i = 0; i < highPortLinkState.Length; i++)
                    {
                        linkstatus.AddRange(ParseOneGroupLinkState(highPortLinkState[i]));
                    }
                }
                // Only as many flags as LinkList holds are copied, so the 4 surplus flags in the
                // 20-port example are dropped. With fewer flags than ports, the remaining ports
                // stay false.
                for (int i = 0; i < linkstatus?.Count; i++)
                {
                    if (item.LinkList.Count > i)
                    {
                        item.LinkList[i] = linkstatus[i];
                    }
                }
            }
            return true;
        }
        private List<bool> ParseSenderLinkState(byte[] redata)
        {
            List<bool> link = new List<bool>();
            if (redata != null && redata.Length == LinkStateLength)
            {
                link.AddRange(ParseOneGroupLinkState(redata[FirstGroupLinkIndex]));
                link.AddRange(ParseOneGroupLinkState(redata[SecondGroupLinkIndex]));
                link.AddRange(ParseOneGroupLinkState(redata[ThirdGroupLinkIndex]));
                link.AddRange(ParseOneGroupLinkState(redata[FourthGroupLinkIndex]));
            }
            return link;
        }
        /// <summary>
        /// Takes the low four bits, least significant first, as consecutive ports. For example,
        /// 0x35 has low nibble 0x5 and gives true, false, true, false; the high four bits are
        /// ignored.
        /// </summary>
        private List<bool> ParseOneGroupLinkState(byte onelink)
        {
            List<bool> onegroup = new List<bool>();
            int linkv = onelink & 0x0F;
            for (int i = 0; i < 4; i++)
            {
                onegroup.Add(((linkv >> i) & 0x01) == 1);
            }
            return onegroup;
        }
    }
}
