using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace ServoAPI.app.models
{
    /// <summary>
    /// Builds framed command packets for the servo drives. Every builder reserves the last two
    /// bytes of the array for the CRC and fills them after the body is complete.
    /// </summary>
    class ServoCommunicationCore
    {
        /// <summary>
        /// These values are the Modbus function codes. Only Read is used through the enum; the
        /// write builders put 0x10 and 0x06 in directly.
        /// </summary>
        enum Function_ComCode {Read = 3, Write = 6, MultiWrite = 16};
        /// <summary>
        /// This is the function byte shared by the high-speed builders, and it has the same value
        /// as the literal 0x66 used in the other extended-command builders.
        /// </summary>
        private byte _hscFunctionCode = 0x66;

        /********************************************       首字母大写的API      ***********************************************/
        public static SerialPort SPort = new SerialPort();
        
        

        public ServoCommunicationCore()
            : base()
        {
            
        }

        /// <summary>
        /// 伺服器CRC檢查 
        /// </summary>
        /// <param name="cmdArray">接收端接收到的封包</param>
        /// <returns></returns>
        private int getCRC(byte[] cmdArray)
        {
            // This is the Modbus CRC-16: it starts at 0xFFFF, uses the reflected polynomial
            // 0xA001, and shifts each byte in least significant bit first.
            int temp, temp2, flag;
            temp = 0xffff;
            // The last two bytes are skipped because they are the CRC slot. Callers must therefore
            // pass the whole frame, with the CRC bytes included or still zero. An array shorter
            // than two bytes returns 0xFFFF.
            for (int i = 0; i < cmdArray.Length - 2; i++)
            {
                temp2 = cmdArray[i];
                temp = temp ^ temp2;
                for (int j = 1; j <= 8; j++)
                {
                    flag = temp & 0x0001;
                    temp = temp >> 1;
                    // When the bit shifted out is 1, the polynomial is folded in. The result
                    // always stays within 16 bits because the start value and the polynomial both
                    // fit in 16 bits.
                    if (flag == 1)
                        temp ^= 0xa001;
                }
            }
            // The callers store this value low byte first, for example 0x1234 goes on the wire as
            // 34 12.
            return temp;
        }

        /// <summary>
        /// 比對CMD前2bytes CRC值是否一致。
        /// </summary>
        /// <param name="cmdArray">接收端接收到的封包</param>
        /// <returns>true = 相同; false = 不同。</returns>
        public bool CheckCRC(byte[] cmdArray)
        {
            // 取出前2 byte
            int iCRC =  cmdArray[cmdArray.Length - 1] << 8 | cmdArray[cmdArray.Length - 2];
            // 重新計算
            int iCal = getCRC(cmdArray);
            // 比對
            return (iCRC == iCal); 

        }

        /// <summary>
        /// 偵測指令
        /// </summary>
        /// <param name="deviceID">站號</param>
        /// <returns></returns>
        public byte[] GetDetectPacket(byte deviceID)
        {
            // This is a fixed eight-byte probe: station, function 0x08, two zero bytes, 0x55 0xAA,
            // and then the CRC.
            byte[] byte_cmd = new byte[8];
            byte_cmd[0] = deviceID;
            byte_cmd[1] = 0x08;
            byte_cmd[2] = 0x00;
            byte_cmd[3] = 0x00;
            byte_cmd[4] = 0x55;
            byte_cmd[5] = 0xAA;
            int iCRC = getCRC(byte_cmd);
            byte_cmd[6] = (byte)(iCRC & 0x00FF);
            byte_cmd[7] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 讀取伺服器
        /// </summary>
        /// <param name="VFD_Address">來源</param>
        /// <param name="Start_Address">啟始位元</param>
        /// <param name="Quantity">數量</param>
        /// <returns></returns>
        public byte[] GetServoReadPacket(byte VFD_Address, short Start_Address, short Quantity)
        {
            byte[] byte_cmd = new byte[8];
            byte_cmd[0] = VFD_Address;
            // Function 3 is read. The address and quantity follow, each as big-endian 16-bit
            // values.
            byte_cmd[1] = Convert.ToByte(Function_ComCode.Read);
            byte_cmd[2] = (byte)(Start_Address >> 8);
            byte_cmd[3] = (byte)(Start_Address & 0x00ff);
            // Only the low 16 bits of the short are sent. A negative quantity is sent as its
            // two's-complement bytes.
            byte_cmd[4] = (byte)(Quantity >> 8);
            byte_cmd[5] = (byte)(Quantity & 0x00ff);
            int iCRC = getCRC(byte_cmd);
            byte_cmd[6] = (byte)(iCRC & 0x00FF);
            byte_cmd[7] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 寫入伺服器
        /// </summary>
        /// <param name="deviceID">來源</param>
        /// <param name="startAddress">啟始位元</param>
        /// <param name="data">主詞</param>
        /// <returns></returns>
        public byte[] GetServoWritePacket(byte deviceID, short startAddress, int data)
        {
            // The frame is a 13-byte multi-write of two registers: seven header bytes, four data
            // bytes, and two CRC bytes.
            byte[] byte_cmd = new byte[13];
            byte_cmd[0] = deviceID;
            byte_cmd[1] = 0x10;
            byte_cmd[2] = (byte)(startAddress >> 8);
            byte_cmd[3] = (byte)(startAddress & 0x00ff);
            byte_cmd[4] = (byte)0x00;
            // The register count is fixed at 2 and the byte count at 4, because one int spans two
            // 16-bit registers.
            byte_cmd[5] = (byte)0x02;
            byte_cmd[6] = (byte)0x04;
            // The low word of the int is sent before the high word, and each word is big-endian.
            // For example, 0x12345678 becomes 56 78 12 34.
            byte_cmd[7] = (byte)((data & 0x0000FF00) >> 8);
            byte_cmd[8] = (byte)(data & 0x000000FF);
            byte_cmd[9] = (byte)((data & 0xFF000000) >> 24);
            byte_cmd[10] = (byte)((data & 0x00FF0000) >> 16);
            int iCRC = getCRC(byte_cmd);
            byte_cmd[11] = (byte)(iCRC & 0x00FF);
            byte_cmd[12] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 寫入伺服器
        /// </summary>
        /// <param name="deviceID">來源</param>
        /// <param name="startAddress">啟始位元</param>
        /// <param name="lData">數值</param>
        /// <returns></returns>
        public byte[] GetServoMultiWritePacket(byte deviceID, short startAddress, List<int> lData)
        {
            // Each int takes two registers. For three values the frame has 6 registers and 12 data
            // bytes, so its length is 7 + 12 + 2 = 21.
            int iWriteReg = lData.Count * 2;
            int idx = 0;
            // An empty list still yields a valid 9-byte frame with zero counts.
            byte[] byte_cmd = new byte[7 + iWriteReg * 2 + 2];
            byte_cmd[idx++] = deviceID;
            byte_cmd[idx++] = 0x10;
            byte_cmd[idx++] = (byte)(startAddress >> 8);
            byte_cmd[idx++] = (byte)(startAddress & 0x00ff);
            // The register count is sent as 16 bits, but the byte count below is a single byte.
            // With more than 63 values, 4 × count no longer fits in that byte and it wraps.
            byte_cmd[idx++] = (byte)((iWriteReg & 0x0000FF00) >> 8);
            byte_cmd[idx++] = (byte)(iWriteReg & 0x000000FF);
            byte_cmd[idx++] = (byte)(iWriteReg * 2); // write byte Count
            foreach (int data in lData)
            {
                // This uses the same word order as GetServoWritePacket: the low word first, then
                // the high word.
                byte_cmd[idx++] = (byte)((data & 0x0000FF00) >> 8);
                byte_cmd[idx++] = (byte)(data & 0x000000FF);
                byte_cmd[idx++] = (byte)((data & 0xFF000000) >> 24);
                byte_cmd[idx++] = (byte)((data & 0x00FF0000) >> 16);
            }
            // The CRC slot is still zero here, and getCRC skips it anyway.
            int iCRC = getCRC(byte_cmd);
            byte_cmd[idx++] = (byte)(iCRC & 0x00FF);
            byte_cmd[idx++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 讀取通用指令
        /// </summary>
        /// <param name="deviceID">來源</param>
        /// <param name="subCode">通用區子碼</param>
        /// <param name="startAddress">讀取寄存器首位</param>
        /// <param name="quantity">讀取數量</param>
        /// <returns></returns>
        public byte[] GetServoUniqueCmdReadPacket(byte deviceID, byte subCode, byte startAddress, byte quantity)
        {
            // The frame has a fixed 8 bytes: station, 0x66, sub-function 0x03 for read, area
            // sub-code, start, quantity, and CRC.
            byte[] byte_cmd = new byte[8];
            byte_cmd[0] = deviceID;
            byte_cmd[1] = 0x66;
            byte_cmd[2] = 0x03;
            byte_cmd[3] = subCode;
            byte_cmd[4] = startAddress;
            byte_cmd[5] = quantity;
            int iCRC = getCRC(byte_cmd);
            byte_cmd[6] = (byte)(iCRC & 0x00FF);
            byte_cmd[7] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 寫入通用指令
        /// </summary>
        /// <param name="deviceID">來源</param>
        /// <param name="subCode">通用區子碼</param>
        /// <param name="startAddress">讀取寄存器首位</param>
        /// <param name="quantity">讀取數量</param>
        /// <param name="data">寫入數值</param>
        /// <returns></returns>
        public byte[] GetServoUniqueCmdWritePacket(byte deviceID, byte subCode, byte startAddress, byte quantity, ushort[] data)
        {
            // There are six header bytes, two bytes for each value, and two CRC bytes. Only the
            // first `quantity` entries of data are sent, so data must hold at least that many.
            byte[] byte_cmd = new byte[8 + quantity * 2];
            int index = 0;
            byte_cmd[index++] = deviceID;
            byte_cmd[index++] = 0x66;
            // Sub-function 0x06 marks a write, while the read builder above uses 0x03.
            byte_cmd[index++] = 0x06;
            byte_cmd[index++] = subCode;
            byte_cmd[index++] = startAddress;
            byte_cmd[index++] = quantity;
            for (int count = 0; count < quantity; count++)
            {
                byte_cmd[index++] = (byte)(data[count] >> 8);
                byte_cmd[index++] = (byte)(data[count] & 0x00ff);
            }
            int iCRC = getCRC(byte_cmd);
            byte_cmd[index++] = (byte)(iCRC & 0x00FF);
            byte_cmd[index++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 高耗能查詢指令
        /// </summary>
        /// <param name="deviceID">裝置ID</param>
        /// <param name="signalAddress0">信號位址</param>
        /// <param name="signalAddress1">信號位址</param>
        /// <param name="signalAddress2">信號位址</param>
        /// <returns></returns>
        public byte[] GetServoHighSpeed_R_Packet(byte deviceID, byte signalAddress0, byte signalAddress1, byte signalAddress2)
        {
             // ID + Func + sub Func + 信號位址 [3] + CRC [2]
            byte[] byte_cmd = new byte[8];
            // The frame is 8 bytes: station, 0x12, sub-function 0x56 for query, three signal
            // bytes, and CRC.
            int index = 0;;
            byte_cmd[index++] = deviceID;
            byte_cmd[index++] = 0x12;
            byte_cmd[index++] = 0x56;
            byte_cmd[index++] = signalAddress0;
            byte_cmd[index++] = signalAddress1;
            byte_cmd[index++] = signalAddress2;
            int iCRC = getCRC(byte_cmd);
            byte_cmd[index++] = (byte)(iCRC & 0x00FF);
            byte_cmd[index++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 高耗能設定指令
        /// </summary>
        /// <param name="VFD_Address">來源</param>
        /// <param name="Signal0_Address">位置</param>
        /// <param name="Signal1_Address">位置</param>
        /// <param name="Signal2_Address">位置</param>
        /// <returns></returns>
        public byte[] GetServoHighSpeed_W_Packet(byte VFD_Address, byte Signal0_Address = 0x1f, byte Signal1_Address = 0x1f, byte Signal2_Address = 0x1f)
        {
             // ID + Func + sub Func + 信號位址 [3] + CRC [2]
            byte[] byte_cmd = new byte[8];
            // This has the same layout as the query packet, but sub-function 0x34 marks a setting.
            // If an argument is left out, its signal slot is sent as 0x1F.
            int index = 0; ;
            byte_cmd[index++] = VFD_Address;
            byte_cmd[index++] = 0x12;
            byte_cmd[index++] = 0x34;
            byte_cmd[index++] = Signal0_Address;
            byte_cmd[index++] = Signal1_Address;
            byte_cmd[index++] = Signal2_Address;
            int iCRC = getCRC(byte_cmd);
            byte_cmd[index++] = (byte)(iCRC & 0x00FF);
            byte_cmd[index++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 高耗能電源狀態 Ex:電壓、電流
        /// </summary>
        /// <param name="stationAddress">來源</param>
        /// <param name="signalAddress">位置</param>
        /// <returns></returns>
        public byte[] GetServoMultiSignals_R_Packet(byte stationAddress, ushort[] signalAddress)
        {
            // ID + Func + sub Func + addNum [num] + CRC [2]
            int sigCounts = signalAddress.Length;
            // This is four header bytes, two bytes per address, and the CRC. For three addresses
            // the length is 4 + 6 + 2 = 12.
            byte[] byte_cmd = new byte[6 + sigCounts * 2];
            int index = 0;
            byte_cmd[index++] = stationAddress;
            byte_cmd[index++] = 0x66;
            byte_cmd[index++] = 0x12;
            // The address count is one byte, so more than 255 addresses would wrap.
            byte_cmd[index++] = (byte)sigCounts; // add number
            for (int j = 0; j < signalAddress.Length; j++)
            {
                byte_cmd[index++] = (byte)(signalAddress[j] >> 8);
                byte_cmd[index++] = (byte)(signalAddress[j] & 0x00ff);
            }
            int iCRC = getCRC(byte_cmd);
            byte_cmd[index++] = (byte)(iCRC & 0x00FF);
            byte_cmd[index++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 查詢指令
        /// </summary>
        /// <param name="stationAddress">站號</param>
        /// <param name="queryType">查詢類型</param>
        /// <param name="data">數值</param>
        /// <returns></returns>
        public byte[] GetServoQuery_R_Packet(byte stationAddress, short queryType, short data)
        {
            // ID + Func + sub Func + queryType [2] + data [2] + CRC [2]
            byte[] byte_cmd = new byte[9];
            // The frame is 9 bytes: station, 0x66, sub-function 0x00, a big-endian query type, a
            // big-endian data value, and the CRC.
            int index = 0;
            byte_cmd[index++] = stationAddress;
            byte_cmd[index++] = 0x66;
            byte_cmd[index++] = 0x00;
            byte_cmd[index++] = (byte)(queryType >> 8); // address A
            byte_cmd[index++] = (byte)(queryType & 0x00ff); // address B
            byte_cmd[index++] = (byte)(data >> 8);
            byte_cmd[index++] = (byte)(data & 0x00ff);
            int iCRC = getCRC(byte_cmd);
            byte_cmd[index++] = (byte)(iCRC & 0x00FF);
            byte_cmd[index++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 串口高速撈寫寄寫入指令
        /// </summary>
        /// <param name="deviceID">裝置ID</param>
        /// <param name="subFunctionCode">子功能碼</param>
        /// <param name="startAddress">寫入暫存器首地址</param>
        /// <param name="data">欲寫入資料</param>
        /// <returns>寫入指令封包</returns>
        public byte[] GetHighSpeedWritePacket(byte deviceID, byte subFunctionCode, ushort startAddress, ushort data)
        {
            // 來源			unsigned char	DEVICE_ADDR			裝置地址
            // 操作碼			unsigned char	0x66				功能碼
            // 子功碼			unsigned char	subFunctionCode		子功能碼
            // 寫入暫存器首地址	BigEndian		StartAddress		起始暫存器
            // 欲寫入資料		BigEndian		data				寫入資料
            int idx = 0;
            // The frame is 9 bytes: station, function, sub-function, a two-byte address, two bytes
            // of data, and the CRC.
            byte[] byte_cmd = new byte[2 + 2 + 2 + 2 + 1];
            byte_cmd[idx++] = deviceID;
            byte_cmd[idx++] = _hscFunctionCode;
            byte_cmd[idx++] = subFunctionCode;
            byte_cmd[idx++] = (byte)((startAddress & 0xFF00) >> 8);
            byte_cmd[idx++] = (byte)((startAddress & 0x00FF));
            byte_cmd[idx++] = (byte)((data & 0xFF00) >> 8);
            byte_cmd[idx++] = (byte)((data & 0x00FF));
            int iCRC = getCRC(byte_cmd);
            byte_cmd[idx++] = (byte)(iCRC & 0x00FF);
            byte_cmd[idx++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 串口高速撈寫寄讀取指令
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="addressArray"></param>
        /// <returns></returns>
        public byte[] GetHighSpeedReadPacket(byte deviceID, byte subFunctionCode, object[] addressArray)
        {
            // 來源				unsigned char		DEVICE_ADDR			裝置地址
            // 操作碼			unsigned char		0x66				功能碼
            // 子功碼			unsigned char		subFunctionCode		子功能碼
            // 位址數量			unsigned char		addNum				位址數量
            // 位址陣列			unsigned char		address[]			陣列位址
            int netLen = addressArray.Length;
            int idx = 0;
            // There are four header bytes, one byte per address, and the CRC. For five addresses
            // the length is 4 + 5 + 2 = 11.
            byte[] byte_cmd = new byte[4 + 2 + netLen];
            byte_cmd[idx++] = deviceID;
            byte_cmd[idx++] = _hscFunctionCode;
            byte_cmd[idx++] = subFunctionCode;
            // The count is a single byte, and each element must convert to a value from 0 to 255,
            // otherwise Convert.ToByte throws.
            byte_cmd[idx++] = (byte)netLen;
            for (int count = 0; count < netLen; count++)
                byte_cmd[idx++] = Convert.ToByte(addressArray[count]);
            int iCRC = getCRC(byte_cmd);
            byte_cmd[idx++] = (byte)(iCRC & 0x00FF);
            byte_cmd[idx++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 串口高速撈寫寄讀取指令 Parameter
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="addressArray"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public byte[] GetHighSpeedReadWithRWParameterPacket(byte deviceID, byte subFunctionCode, object[] addressArray, short cmdAddress, short quantity, int[] cmdData = null)
        {
            // 來源			unsigned char		DEVICE_ADDR			裝置地址
            // 操作碼		unsigned char		0x66				功能碼
            // 子功碼		unsigned char		subFunctionCode		子功能碼
            // 位址數量		unsigned char		addNum				位址數量
            // 位址陣列		unsigned char		address[]			陣列位址
            // cmd 位址		unsigned char		cmdAddress			讀寫用  4002 4003   
            // cmd 讀寫byte	unsigned char		cmd2Address			讀寫用  4010 4011
            int netLen = addressArray.Length;
            int idx = 0;
            byte[] byte_cmd;
            // With sub-function 0xA3, the frame stops after the four command bytes. Any other
            // sub-function reserves a write-count byte and 2 × quantity data bytes after them.
            if (subFunctionCode == 0xA3)
                byte_cmd = new byte[4 + netLen + 4 + 2];
            else
                byte_cmd = new byte[4 + netLen + 5 + 2 * quantity + 2];

            byte_cmd[idx++] = deviceID;
            byte_cmd[idx++] = _hscFunctionCode;
            byte_cmd[idx++] = subFunctionCode;
            byte_cmd[idx++] = (byte)netLen;
            for (int count = 0; count < netLen; count++)
                byte_cmd[idx++] = Convert.ToByte(addressArray[count]);
            // The command register address is sent big-endian after the address list.
            byte_cmd[idx++] = (byte)(cmdAddress >> 8);
            byte_cmd[idx++] = (byte)(cmdAddress & 0x00ff);
            byte_cmd[idx++] = 0x00; // Bytes Count
            byte_cmd[idx++] = (byte)quantity; // read byte Count

            // Only sub-function 0xB0 writes cmdData, so cmdData must not be null for that code.
            // Each int takes four bytes, with the low word first.
            if (subFunctionCode == 0xB0)
            {
                byte_cmd[idx++] = (byte)(quantity * 2);
                for (int count = 0; count < cmdData.Length; count++){
                    byte_cmd[idx++] = (byte)((cmdData[count] & 0x0000FF00) >> 8);
                    byte_cmd[idx++] = (byte)(cmdData[count] & 0x000000FF);
                    byte_cmd[idx++] = (byte)((cmdData[count] & 0xFF000000) >> 24);
                    byte_cmd[idx++] = (byte)((cmdData[count] & 0x00FF0000) >> 16);
                }
            }
            // For codes other than 0xA3 and 0xB0, the reserved data bytes stay zero when the CRC
            // is computed.
            int iCRC = getCRC(byte_cmd);
            byte_cmd[idx++] = (byte)(iCRC & 0x00FF);
            byte_cmd[idx++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }

        /// <summary>
        /// 串口高速撈寫寄讀取指令 Parameter
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="addressArray"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public byte[] GetHighSpeedReadWithRWUniqueParameterPacket(byte deviceID, byte subFunctionCode, object[] addressArray, byte categoryCode, byte quantity,short[] cmdData = null)
        {
            // 來源				unsigned char		DEVICE_ADDR			裝置地址
            // 操作碼			unsigned char		0x66				功能碼
            // 子功碼			unsigned char		subFunctionCode		子功能碼
            // 位址數量			unsigned char		addNum				位址數量
            // 位址陣列			unsigned char		address[]			陣列位址
            // Category			unsigned char		categoryCode		讀寫用  4001 監控狀態1-8, 資料大小是4BYTE, 4002 監控狀態9-16, 資料大小是2BYTE
            // CMD Byte大小		unsigned char		等於1                此參數目前無作用, 因為會根據 categoryCode 自動調整。  此參數多是爲了following Category:4003欲擴充之need
            // 數量				unsigned char		quantity            讀寫數量
            int netLen = addressArray.Length;
            int idx = 0;
            byte[] byte_cmd;
            // With sub-function 0xB3, the frame ends after the three category, size and quantity
            // bytes. Other codes reserve 2 × quantity bytes for 16-bit values.
            if (subFunctionCode == 0xB3)
                byte_cmd = new byte[4 + netLen + 3 + 2];
            else
                byte_cmd = new byte[4 + netLen + 3 + 2 * quantity + 2];

            byte_cmd[idx++] =  deviceID;
            byte_cmd[idx++] = _hscFunctionCode;
            byte_cmd[idx++] = subFunctionCode;
            byte_cmd[idx++] = (byte)netLen;
            for (int count = 0; count < netLen; count++)
                byte_cmd[idx++] = Convert.ToByte(addressArray[count]);
            byte_cmd[idx++] = categoryCode; // address A
            // Category 0x02 sends a size byte of 4, and every other category sends 0.
            if(categoryCode == 0x02) byte_cmd[idx++] = 0x04;        //Only read byte counter
            else byte_cmd[idx++] = 0x00;        //Only read byte counter
            byte_cmd[idx++] = quantity; 

            // Only 0xB6 sends cmdData, so cmdData must not be null for it. Each short is sent
            // big-endian.
            if (subFunctionCode == 0xB6)
            {
                for (int count = 0; count < cmdData.Length; count++)
                {
                    byte_cmd[idx++] = (byte)((cmdData[count] & 0xFF00) >> 8);
                    byte_cmd[idx++] = (byte)((cmdData[count] & 0x00FF));
                }
            }

            int iCRC = getCRC(byte_cmd);
            byte_cmd[idx++] = (byte)(iCRC & 0x00FF);
            byte_cmd[idx++] = (byte)(iCRC >> 8);
            return byte_cmd;
        }
        
        //Get Eeprom Packet
        public byte[] GetEComINFO_Packet(byte VFD_Address)
        {
            // The frame is 8 bytes and uses extended function 0x66 with sub-bytes 0x03 and 0x06.
            // The register pair in bytes 4 and 5 is sent as given.
            byte[] byte_cmd = new byte[8];
            byte_cmd[0] = VFD_Address; //ID
            byte_cmd[1] = 0x66;  // Cmd code
            byte_cmd[2] = 0x03; //  數量
            byte_cmd[3] = 0x06; //  子碼
            // 4004 : Eeprom存放邏輯區資料大小
            byte_cmd[4] = 0x00; //  4004[H] 高位byte
            // The final argument bytes are 00 03, and they are sent exactly as written.
            byte_cmd[5] = 0x03; //  4004[L] 低位byte

            int iCRC = getCRC(byte_cmd);
            byte_cmd[6] = (byte)(iCRC & 0x00FF);
            byte_cmd[7] = (byte)(iCRC >> 8);
            return byte_cmd;
        }
        //Get EComPnt Packet
        public byte[] GetEComPnt_Packet(byte VFD_Address, ushort _datalen, ushort _eeAddress)
        {
            // This is a standard function-3 read of _datalen registers starting at _eeAddress,
            // both big-endian.
            byte[] byte_cmd = new byte[8];
            byte_cmd[0] = VFD_Address; //ID
            byte_cmd[1] = 0x03;  // Function Code
            byte_cmd[2] = (byte)((_eeAddress >> 8) & 0xff); //  起始暫存器位址 Hi
            byte_cmd[3] = (byte)(_eeAddress & 0xff); //  起始暫存器位址 Lo
            byte_cmd[4] = (byte)((_datalen >> 8) & 0xff); //  數量 Hi
            byte_cmd[5] = (byte)(_datalen & 0xff); //  數量 Lo

            int iCRC = getCRC(byte_cmd);
            byte_cmd[6] = (byte)(iCRC & 0x00FF);
            byte_cmd[7] = (byte)(iCRC >> 8);
            return byte_cmd;
        }
        //Get Write EComPnt Packet
        public byte[] WriteEComPnt_Packet(byte VFD_Address, ushort _datalen, ushort _eeAddress, byte[] data)
        {
            // The frame length is seven header bytes plus _datalen data bytes plus two CRC bytes.
            // data must hold at least _datalen bytes or Array.Copy throws.
            byte[] byte_cmd = new byte[_datalen + 9];// as 數量 + CRC 2 + Header 7
            // The register count is half the byte count, so an odd _datalen drops its last
            // half-register from the count.
            int _regNum = _datalen / 2;
            byte_cmd[0] = VFD_Address; //ID
            byte_cmd[1] = 0x10;  // Function Code
            byte_cmd[2] = (byte)((_eeAddress >> 8) & 0xff);  //  起始暫存器位址 Hi
            byte_cmd[3] = (byte)(_eeAddress & 0xff);  //  起始暫存器位址 Lo
            byte_cmd[4] = (byte)((_regNum >> 8) & 0xff); // 長度(暫存器) Hi
            byte_cmd[5] = (byte)(_regNum & 0xff); // 長度(暫存器) Lo
            // The byte count field is a single byte, so only the low 8 bits of _datalen are sent.
            byte_cmd[6] = (byte)(_datalen & 0xff); //數量(byte)
            Array.Copy(data, 0, byte_cmd, 7, _datalen);

            int iCRC = getCRC(byte_cmd);
            byte_cmd[_datalen + 7] = (byte)(iCRC & 0x00FF);
            byte_cmd[_datalen + 8] = (byte)(iCRC >> 8);
            return byte_cmd;
        }
        /// <summary>
        /// The frame is 12 bytes: the extended function, two sub-codes, a two-byte offset, the
        /// two-byte _datalen, a zero status byte, the flag, and the CRC.
        /// </summary>
        public byte[] WriteComINFO_Packet(byte VFD_Address, ushort _datalen, byte _flag)
        {
            byte[] byte_cmd = new byte[12];
            byte_cmd[0] = VFD_Address; //ID
            byte_cmd[1] = 0x66;  // Function Code
            byte_cmd[2] = 0x06; //小功能碼
            byte_cmd[3] = 0x06; //寫入內部耗能預存區設定(依據實際開發格式定義)
            byte_cmd[4] = 0x00; //向上偏移量　Hi
            byte_cmd[5] = 0x02; // 向上偏移量 Lo
            // _datalen is sent big-endian in this slot.
            byte_cmd[6] = (byte)((_datalen >> 8) & 0xff); // 來源控制訊號(kw*100) Hi
            byte_cmd[7] = (byte)(_datalen & 0xff);        // 來源控制訊號(kw*100) Lo
            byte_cmd[8] = 0;        // 狀態(內部定義 for E-Compomnet)(BYTE)
            byte_cmd[9] = _flag;        // 存檔標記
            int iCRC = getCRC(byte_cmd);
            byte_cmd[10] = (byte)(iCRC & 0x00FF);
            byte_cmd[11] = (byte)(iCRC >> 8);
            return byte_cmd;
        }
    }
}
