/*
 * Builds per-communication-port lists of sender and port addresses from the LED entries of
 * physical displays, and marks which sender addresses belong to only one screen group.
 * GetPhysicalInfoDisjointKeys uses GetAllScreenSenderAddrList to flatten each non-null display
 * into ScreenSenderInfo groups. It then builds a set of "port|senderIndex" keys for each group and
 * lets GetSenderAddrInfoList compare every address against the other groups' sets. The two
 * dictionary methods walk LedInfoDic the same way, but they merge all LED entries under one port
 * into a single list. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nova.LCT.GigabitSystem.Common;

namespace LCT.DataManager.CommonDataManager
{
    public class DisplayScreenCommon
    {
        /// <summary>
        /// 获取当前屏体下所有单元屏，互斥的接收卡对应（通信口，网口）列表
        /// </summary>
        /// <param name="physicalDisplayInfoList"></param>
        /// <returns></returns>
        public List<SenderAddrInfo> GetPhysicalInfoDisjointKeys(List<PhysicalDisplayInfo> physicalDisplayInfoList)
        {
            List<SenderAddrInfo> senderAddrInfoList = new List<SenderAddrInfo>();
            // A null or empty input gives an empty list, never null.
            if (physicalDisplayInfoList == null || physicalDisplayInfoList.Count == 0)
            {
                return senderAddrInfoList;
            }
            // Holds one entry per non-null LED entry that reported sender addresses, so one
            // display can add several groups and the same port can appear in several groups.
            List<ScreenSenderInfo> screenInfoList = new List<ScreenSenderInfo>();
            foreach (PhysicalDisplayInfo physicalDisplayInfo in physicalDisplayInfoList)
            {
                if (physicalDisplayInfo == null)
                {
                    continue;
                }
                List<ScreenSenderInfo> senderInfoList = GetAllScreenSenderAddrList(physicalDisplayInfo);
                if (senderInfoList != null && senderInfoList.Count > 0)
                {
                    screenInfoList.AddRange(senderInfoList);
                }
            }
            // screenKeySetList[i] must describe screenInfoList[i]. A skipped group still gets an
            // empty set so the indexes stay aligned for the i == j check in GetSenderAddrInfoList.
            List<HashSet<string>> screenKeySetList = new List<HashSet<string>>();
            foreach (ScreenSenderInfo screenInfo in screenInfoList)
            {
                HashSet<string> keySet = new HashSet<string>();
                if (screenInfo != null && !string.IsNullOrEmpty(screenInfo.Commport) && screenInfo.ScreenSenderAddrInfoList != null)
                {
                    foreach (ScreenSenderAddrInfo addrInfo in screenInfo.ScreenSenderAddrInfoList)
                    {
                        // Port and sender index are joined with '|'; GetSenderAddrInfoList
                        // rebuilds keys in the same format, so both must change together.
                        keySet.Add(string.Format("{0}|{1}", screenInfo.Commport, addrInfo.SenderIndex));
                    }
                }
                screenKeySetList.Add(keySet);
            }
            // Example: group 0 on COM3 holds senders 0 and 1, and group 1 on COM3 holds sender 1.
            // COM3|0 is in no other set, so it is added with IsBroadcastSend true. COM3|1 from
            // group 0 is found in group 1's set, so it is added with false. Group 1's COM3|1 is
            // then skipped as a duplicate.
            for (int i = 0; i < screenInfoList.Count; i++)
            {
                ScreenSenderInfo screenInfo = screenInfoList[i];
                if (screenInfo != null && !string.IsNullOrEmpty(screenInfo.Commport) && screenInfo.ScreenSenderAddrInfoList != null)
                {
                    GetSenderAddrInfoList(senderAddrInfoList, screenKeySetList, i, screenInfo);
                }

            }

            return senderAddrInfoList;
        }

        /// <summary>
        /// Appends one SenderAddrInfo per address of group i and skips port and sender index pairs
        /// already listed, so the first group to list a pair decides its LoadScannerCount and
        /// IsBroadcastSend. The caller must pass a group whose Commport and address list are set.
        /// </summary>
        private void GetSenderAddrInfoList(List<SenderAddrInfo> senderAddrInfoList, List<HashSet<string>> screenKeySetList,
            int i, ScreenSenderInfo screenInfo)
        {
            foreach (ScreenSenderAddrInfo screenSenderAddrInfo in screenInfo.ScreenSenderAddrInfoList)
            {
                SenderAddrInfo sendAddrInfo = new SenderAddrInfo()
                {
                    Commport = screenInfo.Commport,
                    SenderIndex = screenSenderAddrInfo.SenderIndex,
                    LoadScannerCount = screenSenderAddrInfo.LoadScannerCount
                };
                string key = string.Format("{0}|{1}", sendAddrInfo.Commport, sendAddrInfo.SenderIndex);
                bool hasKey = false;
                // Only the other groups' sets are searched, so a pair repeated inside group i
                // itself still counts as exclusive.
                for (int j = 0; j < screenKeySetList.Count; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }
                    if (screenKeySetList[j].Contains(key))
                    {
                        hasKey = true;
                        break;
                    }
                }
                // True only when no other group uses this port and sender index.
                sendAddrInfo.IsBroadcastSend = !hasKey;
                // Matching is by port string and sender index only; LoadScannerCount takes no part
                // in it.
                if (senderAddrInfoList.Find(item => item.Commport == sendAddrInfo.Commport && item.SenderIndex == sendAddrInfo.SenderIndex) == null)
                {
                    senderAddrInfoList.Add(sendAddrInfo);
                }
            }
        }
        /// <summary> 获取当前屏体下所有单元屏的端口
        /// 
        /// </summary>
        /// <param name="physicalDisplayInfo"></param>
        /// <returns></returns>
        public Dictionary<string, List<ScreenPortAddrInfo>> GetAllScreenPortAddrDic(PhysicalDisplayInfo physicalDisplayInfo)
        {
            // A null display gives an empty dictionary. Otherwise there is one key per port that
            // yielded at least one port address, with the addresses of its LED entries
            // concatenated in list order.
            Dictionary<string, List<ScreenPortAddrInfo>> result = new Dictionary<string, List<ScreenPortAddrInfo>>();
            if (physicalDisplayInfo == null)
            {
                return result;
            }
            List<ScreenPortAddrInfo> onePortList;
            foreach (string comPort in physicalDisplayInfo.LedInfoDic.Keys)
            {
                if (physicalDisplayInfo.LedInfoDic[comPort] != null && physicalDisplayInfo.LedInfoDic[comPort].Count > 0)
                {
                    for (int j = 0; j < physicalDisplayInfo.LedInfoDic[comPort].Count; j++)
                    {
                        if (physicalDisplayInfo.LedInfoDic[comPort][j] != null)
                        {
                            physicalDisplayInfo.LedInfoDic[comPort][j].GetScreenPortAddrInfo(out onePortList);
                            if (onePortList != null && onePortList.Count != 0)
                            {
                                
                                // The list from the first LED entry on a port is stored as the
                                // value itself, so later entries are appended into that same list
                                // object.
                                if (result.ContainsKey(comPort))
                                {
                                    result[comPort].AddRange(onePortList);
                                }
                                else
                                {
                                    result.Add(comPort, onePortList);
                                }

                            }
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>获取当前屏体下，某个通信口下的接收卡
        /// 
        /// </summary>
        /// <param name="physicalDisplayInfo"></param>
        /// <returns></returns>
        public Dictionary<string, List<ScreenSenderAddrInfo>> GetAllScreenSenderAddrDic(PhysicalDisplayInfo physicalDisplayInfo)
        {
            // Follows the same walk as GetAllScreenPortAddrDic but collects sender addresses from
            // GetScreenSenderAddrInfo; a port whose entries all yield nothing gets no key.
            Dictionary<string, List<ScreenSenderAddrInfo>> result = new Dictionary<string, List<ScreenSenderAddrInfo>>();
            if (physicalDisplayInfo == null)
            {
                return result;
            }
            List<ScreenSenderAddrInfo> oneSenderAddrList;
            foreach (string comPort in physicalDisplayInfo.LedInfoDic.Keys)
            {
                if (physicalDisplayInfo.LedInfoDic[comPort] != null && physicalDisplayInfo.LedInfoDic[comPort].Count > 0)
                {
                    for (int j = 0; j < physicalDisplayInfo.LedInfoDic[comPort].Count; j++)
                    {
                        if (physicalDisplayInfo.LedInfoDic[comPort][j] != null)
                        {
                            physicalDisplayInfo.LedInfoDic[comPort][j].GetScreenSenderAddrInfo(out oneSenderAddrList);
                            if (oneSenderAddrList != null && oneSenderAddrList.Count != 0)
                            {
                               
                               
                                if (result.ContainsKey(comPort))
                                {
                                    result[comPort].AddRange(oneSenderAddrList);
                                }
                                else
                                {
                                    result.Add(comPort, oneSenderAddrList);
                                }

                            }
                        }
                    }
                }
            }
           
            return result;
        }

      /// <summary>
      /// 获取当前屏体下，某个通信口下的接收卡
      /// </summary>
      /// <param name="physicalDisplayInfo"></param>
      /// <returns></returns>
        public List<ScreenSenderInfo> GetAllScreenSenderAddrList(PhysicalDisplayInfo physicalDisplayInfo)
        {
            // Nothing is merged here: each LED entry with addresses becomes its own
            // ScreenSenderInfo. This is what lets GetPhysicalInfoDisjointKeys tell apart screens
            // that share a port.
            List<ScreenSenderInfo> result = new List<ScreenSenderInfo>();
            if (physicalDisplayInfo == null)
            {
                return result;
            }
            List<ScreenSenderAddrInfo> oneSenderAddrList;
            foreach (string comPort in physicalDisplayInfo.LedInfoDic.Keys)
            {
                if (physicalDisplayInfo.LedInfoDic[comPort] != null && physicalDisplayInfo.LedInfoDic[comPort].Count > 0)
                {
                    for (int j = 0; j < physicalDisplayInfo.LedInfoDic[comPort].Count; j++)
                    {
                        if (physicalDisplayInfo.LedInfoDic[comPort][j] != null)
                        {
                            physicalDisplayInfo.LedInfoDic[comPort][j].GetScreenSenderAddrInfo(out oneSenderAddrList);
                            if (oneSenderAddrList != null && oneSenderAddrList.Count != 0)
                            {
                               ScreenSenderInfo senderInfo = new ScreenSenderInfo();
                                senderInfo.Commport = comPort;
                                senderInfo.ScreenSenderAddrInfoList = oneSenderAddrList;
                                result.Add(senderInfo);

                            }
                        }
                    }
                }
            }

            return result;
        }

    }

}
