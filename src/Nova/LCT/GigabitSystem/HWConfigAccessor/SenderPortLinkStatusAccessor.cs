using System;
using System.Collections.Generic;
using LCT.DataManager.CommonDataManager;
using LCT.DataManager.CommonDataManager.Mode;
using Nova.LCT.Message.Client;

namespace Nova.LCT.GigabitSystem.HWConfigAccessor
{
    /// <summary>
    /// Reads sender port link state through SenderPortLinkAccessor and hands it to a callback.
    /// </summary>
    public class SenderPortLinkStatusAccessor
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        public SenderPortLinkStatusAccessor(ILCTServerBaseProxy proxy)
        {
            this._serverProxy = proxy;
        }

        /// <summary>
        /// Calls callback with the link state of the sender at senderIndex on com: one status, or
        /// none when the comm port or the sender is unknown. A status whose read failed has no
        /// linked port.
        /// </summary>
        public void GetSenderPortLinkStateByComSenderIndex(string com, int senderIndex, Action<List<SenderPortStatus>> callback)
        {
            List<SenderLinkStatus> linkList;
            new SenderPortLinkAccessor(_serverProxy).GetSenderPortLinkBySender(com, senderIndex, out linkList);
            List<SenderPortStatus> relist = new List<SenderPortStatus>();
            foreach (SenderLinkStatus item in linkList)
            {
                SenderPortStatus status = new SenderPortStatus();
                item.CopyTo(status);
                relist.Add(status);
            }
            callback(relist);
        }
    }
}
