namespace LCT.DataManager.TGDataManager
{
    /// <summary>
    /// Timeouts in milliseconds.
    /// </summary>
    public static class SendTimeOut
    {
        public const int SENDER_SIMPLYCOMMAND_TIMEOUT = 500;
    }
}
