/*
 * Holds the per-port link flags of one sender on a communication port, and can copy them into
 * another instance.
 */
using System.Collections.Generic;

namespace LCT.DataManager.CommonDataManager.Mode
{
    public class SenderLinkStatus
    {
        public string Com { get; set; }
        public int SenderIndex { get; set; }
        public List<bool> LinkList { get; set; } = new List<bool>();
        /// <summary>
        /// Returns false unless obj is a SenderLinkStatus. Flags are appended to the target's
        /// existing LinkList rather than replacing it, so a target holding 4 flags ends with 8
        /// after copying 4.
        /// </summary>
        public bool CopyTo(object obj)
        {
            if (!(obj is SenderLinkStatus))
            {
                return false;
            }
            var copyobj = obj as SenderLinkStatus;
            copyobj.Com = this.Com;
            copyobj.SenderIndex = this.SenderIndex;
            if (copyobj.LinkList == null)
            {
                copyobj.LinkList = new List<bool>();
            }
            for (int i = 0; i < this.LinkList?.Count; i++)
            {
                copyobj.LinkList.Add(LinkList[i]);
            }
            return true;
        }
    }
}
