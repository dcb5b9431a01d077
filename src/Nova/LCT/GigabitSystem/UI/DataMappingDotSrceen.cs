/*
 * Sends a two-byte mapping-dot setting to the scan board at the position fixed at construction,
 * writing it through MarsDataSend to the scanner's mapping-dot address.
 */
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using Nova.LCT.Message.Client;


namespace Nova.LCT.GigabitSystem.UI
{
    public enum MappingDotSrceen
    {
        White,  //白
        Red,    //红
        Green,  //绿
        Blue    //蓝
    }

    public class DataMappingDotSrceen
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private  readonly ScanBoardPositionNew _scanBoardPositionNew;
        public DataMappingDotSrceen(ILCTServerBaseProxy serverProxy,ScanBoardPositionNew scanPosNew)
        {
            _serverProxy = serverProxy;
            _scanBoardPositionNew = scanPosNew;
        }

        /// <summary>
        /// 给模组发送映射的点屏的设置
        /// </summary>
        /// <param name="mappingPos"></param>
        /// <param name="isOpen"></param>
        public void SendMappingDataToScan(byte mappingPos, bool isOpen, MappingDotSrceen mappingDot = MappingDotSrceen.White)
        {
            byte[] sendData = GetSendData(mappingPos, isOpen, mappingDot);
            MarsDataSend.SendCommandByScanner(_serverProxy, _scanBoardPositionNew, AddressMappingScanner.Scanner_MappingDotScreenAddr,
                "", sendData);
        }

        /// <summary>
        /// The first byte is mappingPos as given. The second byte holds colour bits in its low
        /// three bits (red 0x01, green 0x02, blue 0x04, and white as all three, 0x07), plus 0x80
        /// when isOpen, or 0x80 and 0x40 together when not. For example, Green open gives 0x82 and
        /// Green closed gives 0xC2.
        /// </summary>
        private byte[] GetSendData(byte mappingPos, bool isOpen, MappingDotSrceen mappingDot)
        {
            byte[] buff = new byte[2];
            buff[0] = mappingPos;

            byte bBack;
            switch (mappingDot)
            {
                case MappingDotSrceen.White:
                    bBack = 0x07;
                    break;
                case MappingDotSrceen.Red:
                    bBack = 0x01;
                    break;
                case MappingDotSrceen.Green:
                    bBack = 0x02;
                    break;
                case MappingDotSrceen.Blue:
                    bBack = 0x04;
                    break;
                // Values outside the enum fall back to the white bits.
                default:
                    bBack = 0x07;
                    break;
            }
            if (isOpen)
            {
                buff[1] = (byte)(bBack | 0x80);
            }
            else
            {
                buff[1] = (byte)(bBack | 0xC0);
            }
            
           
            return buff;
        }

    }
}
