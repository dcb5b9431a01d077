namespace Nova.LCT.GigabitSystem.PollingScannerRegister
{
    /// <summary>
    /// Outcome of polling a receiving card's status register.
    /// </summary>
    public enum CheckResult
    {
        OK,
        /// <summary>
        /// The card was still busy at the last allowed read.
        /// </summary>
        Busy
    }
}
