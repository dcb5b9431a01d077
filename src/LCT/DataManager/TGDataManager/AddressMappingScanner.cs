namespace LCT.DataManager.TGDataManager
{
    /// <summary>
    /// Receiving-card memory addresses.
    /// </summary>
    public static class AddressMappingScanner
    {
        /// <summary>
        /// Mapping-dot screen setting: two bytes, the mapping position and the colour byte.
        /// </summary>
        public const uint Scanner_MappingDotScreenAddr = 0x0A000180;
    }
}
