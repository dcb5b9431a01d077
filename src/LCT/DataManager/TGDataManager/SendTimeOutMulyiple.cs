namespace LCT.DataManager.TGDataManager
{
    /// <summary>
    /// Factors that lengthen a timeout for slow commands.
    /// </summary>
    public static class SendTimeOutMulyiple
    {
        public const int TIMEOUT_MULTIPLE_TEN = 10;
    }
}
