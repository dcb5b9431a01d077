namespace LCT.Utils.Models
{
    /// <summary>
    /// Position of a receiving card: comm port, sender card, sender port and the card's index on
    /// that port.
    /// </summary>
    public class ScanBoardPositionNew
    {
        public string SelectedPortName { get; set; }
        public int SenderIndex { get; set; }
        public int PortIndex { get; set; }
        public int ScanBdIndex { get; set; }
    }
}
