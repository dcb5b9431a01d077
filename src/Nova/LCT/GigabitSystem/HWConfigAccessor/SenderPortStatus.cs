using LCT.DataManager.CommonDataManager.Mode;

namespace Nova.LCT.GigabitSystem.HWConfigAccessor
{
    /// <summary>
    /// Port link state of one sender card, as SenderPortLinkStatusAccessor reports it.
    /// </summary>
    public class SenderPortStatus : SenderLinkStatus
    {
    }
}
