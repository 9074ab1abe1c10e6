/*
 * Builds the byte frames that the window sends to the printer, and parses a file-list reply. The
 * settings converters copy combo-box and text-box values into the shared setting structs RFM, RFID
 * and CIFS. They marshal the struct to raw bytes through StructToBytes and wrap the result as an
 * ASCII header "&COMMAND,<Interface>,...,", the payload, then CR LF. The RFID Gen2 and file-upload
 * builders take their payload from text fields or binData instead of a struct. The RFMData,
 * RFIDData and DeviceData fields are overwritten on every call. SETFileListData goes the other
 * way: it splits a CR LF separated reply into entries for lvUsers1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.IO.Ports;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace PirnterUtility
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 轉換RFM欄位並回傳
        /// </summary>
        /// <param name="Interface">接口板代碼A,S和是接口板還是本機</param>
        /// <returns></returns>
        private byte[] ConvertRFMColumntoArray(string Interface)
        {
            // If the buffer already holds a reply whose text contains "FB", the first three and
            // last two bytes are removed. With no buffer, a zeroed 130-byte array is created.
            // Either way RFMData is replaced by the marshaled struct further down.
            if (RFMData != null)
            {
                if (Encoding.Default.GetString(RFMData).Contains("FB"))
                {
                    List<byte> newArray = RFMData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        newArray.RemoveAt(0);
                    }
                    newArray.RemoveAt(newArray.Count - 1);
                    newArray.RemoveAt(newArray.Count - 1);
                    RFMData = newArray.ToArray();
                }
            }
            else
            { 
                RFMData = new byte[130]; 
            }

            // When the module type text contains "980C6", the selected index plus 10 is stored, so
            // index 0 becomes 10. Otherwise the index is stored as is, and Convert.ToByte throws
            // OverflowException when nothing is selected (-1).
            if (this.ModuleTypeTxt.Text.Contains("980C6"))
            {
                this.RFM.usPowerLevel = Convert.ToByte(this.RFOutputPowerCom.SelectedIndex + 10);
            }
            else
            {
                this.RFM.usPowerLevel = Convert.ToByte(this.RFOutputPowerCom.SelectedIndex);
            }
            // Regulation codes start at 1, so list index 0 is sent as 1.
            this.RFM.usRegulation = Convert.ToByte(this.RFRegulationsCom.SelectedIndex + 1);//法規
            // The struct is marshaled only after its fields are set, so the payload reflects the
            // current UI. The header length is the marshaled byte count.
            RFMData = StructToBytes(RFM_SETTING);
            int iLength = RFMData.Length;
            //API
            string Preamble = "&SET,RFM," + Interface + "," + iLength + ",";
            //Msg 
            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            // The frame is header bytes, raw struct bytes, then CR LF. For example, Interface "A"
            // and a 64-byte struct give "&SET,RFM,A,64," followed by 64 bytes and CR LF.
            byte[] Postamble = Encoding.Default.GetBytes("\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            {
                serialData.Add(tPreamble[i]);
            }
            for (int i = 0; i < RFMData.Length; i++)
            {
                serialData.Add(RFMData[i]);
            }
            for (int i = 0; i < Postamble.Length; i++)
            {
                serialData.Add(Postamble[i]);
            }
            return serialData.ToArray();
        }

        /// <summary>
        /// 轉換RFID欄位並回傳
        /// </summary>
        /// <param name="Interface">接口板代碼A,S和是接口板還是本機</param>
        /// <returns></returns>
        private byte[] ConvertRFIDColumntoArray(string Interface)
        {
            // Same trimming as the RFM builder: a reply containing "FB" loses three leading and
            // two trailing bytes. A missing buffer becomes a zeroed 80-byte array, and both are
            // replaced by the marshaled struct below.
            if (RFIDData != null)
            {
                if (Encoding.Default.GetString(RFIDData).Contains("FB"))
                {
                    List<byte> newArray = RFIDData.ToList();
                    for (int i = 0; i < 3; i++)
                    {
                        newArray.RemoveAt(0);
                    }
                    newArray.RemoveAt(newArray.Count - 1);
                    newArray.RemoveAt(newArray.Count - 1);
                    RFIDData = newArray.ToArray();
                }
            }
            else
            {
                RFIDData = new byte[80];
            }
            // In the default unchecked context, the (byte) casts turn an unselected box (-1) into
            // 255 instead of throwing.
            this.RFID.usAdaptiveAntenna = (byte)this.AdaptiveAntennaCom.SelectedIndex;
            this.RFID.usWriteRetries = (byte)this.WriteRetriesCom.SelectedIndex;
            this.RFID.usLabelsTryEncoding = (byte)(this.TryEncodingLabelsCom.SelectedIndex + 1);
            // Error-handling index 0 is sent as 0x4E and index 1 as 0x50. Any other index,
            // including -1, is sent as 0x45.
            if (this.ErrorHandlingCom.SelectedIndex == 0)
            {
                this.RFID.usErrorHandling = 0x4E;
            }
            else if (this.ErrorHandlingCom.SelectedIndex == 1)
            {
                this.RFID.usErrorHandling = 0x50;
            }
            else
            {
                this.RFID.usErrorHandling = 0x45;
            }
            // Void print speed is offset by 2 (index 0 sends 2) and tag type by 1 (index 0 sends
            // 1).
            this.RFID.usVoidPrintSpeed = (byte)(this.VoidPrintSpeedCom.SelectedIndex + 2);
            this.RFID.smTagType = (byte)(this.TagTypeCom.SelectedIndex + 1);
            // double.Parse uses the current culture and throws FormatException on non-numeric
            // text. The result goes through ChkDPIandChangeUnitToPixel, then Convert.ToInt16,
            // which throws OverflowException outside -32768..32767.
            this.RFID.smPositionTag = Convert.ToInt16(ChkDPIandChangeUnitToPixel(double.Parse(this.PositionTagTxt.Text)));
            this.RFID.smLengthVoidPrintout = Convert.ToInt16(ChkDPIandChangeUnitToPixel(double.Parse(this.LengthOfVoidPrintoutTxt.Text)));
            this.RFID.usBackAfterReadWrite = (byte)this.ReadWriteAfterCutCom.SelectedIndex;
            this.RFID.usRfidCalibrateMode = (byte)this.RfidCalibrateModeCom.SelectedIndex;
            this.RFID.usShiftRW_Position = (byte)this.ShiftRWPositionCom.SelectedIndex;
            // The header length below is taken from this marshaled array, not from the 80-byte
            // default.
            RFIDData = StructToBytes(RF_SETTING);
            int iLength = RFIDData.Length;
            //API
            string Preamble = "&SET,RF," + Interface + "," + iLength + ",";
            //Msg 
            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            byte[] Postamble = Encoding.Default.GetBytes("\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            {
                serialData.Add(tPreamble[i]);
            }
            for (int i = 0; i < RFIDData.Length; i++)
            {
                serialData.Add(RFIDData[i]);
            }
            for (int i = 0; i < Postamble.Length; i++)
            {
                serialData.Add(Postamble[i]);
            }
            return serialData.ToArray();
        }
        /// <summary>
        /// 設定寫入資料UHF欄位
        /// </summary>
        /// <param name="Interface"></param>
        /// <returns></returns>
        private byte[] ConvertSetDataUHFColumntoArray(string Interface)
        {
            string EPC_TID_USER = "";
            string WriteData = "";

            // Only index 1 selects the USER bank ("U"). Every other index, including -1, selects
            // EPC ("E").
            if(WriteDataMemoryBankGen2Com.SelectedIndex == 1)
            {
                EPC_TID_USER = "U" ;//USER
            }else
            {
                EPC_TID_USER = "E";//EPC
            }

            WriteData = WriteDataTxt.Text; 
            byte[] tWriteData = Encoding.Default.GetBytes(WriteDataTxt.Text);
            string Preamble = "";

            // The start block is the entered number minus 2, and the word count is the hex text
            // length halved with integer division. For example, Interface "A", start block "2" and
            // data "ABCD" give "&RFID_UHF_WRITE,A,H,0,2,E,\"". Convert.ToInt16 throws on
            // non-numeric text.
            Preamble = "&RFID_UHF_WRITE," + Interface +  ",H," + (Convert.ToInt16(StartingBlockTxt.Text) - 2).ToString() + "," + $"{(WriteData.Length / 2)}" + "," + EPC_TID_USER + ",\"";

            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            byte[] Postamble = Encoding.Default.GetBytes("\"\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            { 
                serialData.Add(tPreamble[i]);
            }
            // Bytes are copied by character count, so the whole text is sent only when each
            // character encodes to one byte.
            for (int i = 0; i < WriteData.Length; i++)
            { 
                serialData.Add(tWriteData[i]);
            }
            for (int i = 0; i < Postamble.Length; i++)
            { 
                serialData.Add(Postamble[i]);
            }
            return serialData.ToArray();
        }
        /// <summary>
        /// 設定Access欄位
        /// </summary>
        /// <param name="Interface"></param>
        /// <returns></returns>
        private byte[] ConvertSetAccessPwdUHFColumntoArray(string Interface)
        {
            string AccessPwd = "";
            AccessPwd = WriteAccessPwdTxt.Text; 
            byte[] tAccessPwd = Encoding.Default.GetBytes(WriteAccessPwdTxt.Text);
            // The frame is "&RFID_GEN2,<Interface>,A,W,\"", the password text, then a closing
            // quote and CR LF.
            string Preamble = "&RFID_GEN2," + Interface + ",A,W,\"";
            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            byte[] Postamble = Encoding.Default.GetBytes("\"\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            {
                serialData.Add(tPreamble[i]);
            }
            // As in the UHF write, the number of bytes copied equals the password's character
            // count.
            for (int i = 0; i < AccessPwd.Length; i++)
            {
                serialData.Add(tAccessPwd[i]);
            }
            for (int i = 0; i < Postamble.Length; i++)
            {
                serialData.Add(Postamble[i]);
            }
            return serialData.ToArray();
        }
        /// <summary>
        /// 設定Kill欄位
        /// </summary>
        /// <param name="Interface"></param>
        /// <returns></returns>
        private byte[] ConvertKillPwdUHFColumntoArray(string Interface)
        {
            string KillPwd = "";
            KillPwd = WriteKillPwdTxt.Text; 
            byte[] tKillPwd = Encoding.Default.GetBytes(WriteKillPwdTxt.Text);
            // Identical layout to the access-password frame, except that the field letter is K.
            string Preamble = "&RFID_GEN2," + Interface + ",K,W,\"";
            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            byte[] Postamble = Encoding.Default.GetBytes("\"\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            {
                serialData.Add(tPreamble[i]);
            }
            for (int i = 0; i < KillPwd.Length; i++)
            {
                serialData.Add(tKillPwd[i]);
            }
            for (int i = 0; i < Postamble.Length; i++)
            {
                serialData.Add(Postamble[i]);
            }
            return serialData.ToArray();
        }

        /// <summary>
        /// 轉換介面欄位並回傳
        /// </summary>
        /// <param name="Interface">接口板代碼A,S和是接口板還是本機</param>
        /// <returns></returns>
        private byte[] ConvertDeviceColumntoArray(string Interface)
        {
            // Only the section named by deviceSetAndRead is rewritten, and only when that section
            // already holds data (a non-null array, or a non-zero baud rate). In every other case
            // CIFS is marshaled unchanged.
            if (deviceSetAndRead == "ethernet" && this.CIFS.ausEthernet_IP != null)
            {
                this.CIFS.ausEthernet_IP = Tool.ConvertTool.StringToHexToByteArray(NetIPTxt.Text + ".0.0.0.0");
                this.CIFS.ausEthernet_NetMask = Tool.ConvertTool.StringToHexToByteArray(NetMaskTxt.Text + ".0.0.0.0");
                this.CIFS.ausEthernet_Gateway = Tool.ConvertTool.StringToHexToByteArray(NetGatewayTxt.Text + ".0.0.0.0");
                this.CIFS.umEthernet_DHCP_timeout = ushort.Parse(DHCPTimeoutTxt.Text); ;
                this.CIFS.umEthernet_PortNum = ushort.Parse(NetPortNoTxt.Text);
                this.CIFS.assNETName = NetPrinterNameTxt.Text;
                // IP-mode index 0 disables DHCP and index 1 enables it. Any other index leaves the
                // previous value.
                if (NetIPModeCome.SelectedIndex == 0)
                {
                    this.CIFS.umEthernet_EnDHCP = 0x00;
                }
                else if (NetIPModeCome.SelectedIndex == 1)
                {
                    this.CIFS.umEthernet_EnDHCP = 0x01;
                }
                // Each branch sets its own re-initialise code: 0x01 Ethernet, 0x08 RS-232, 0x02
                // Wi-Fi, 0x04 Bluetooth. The TID branch leaves it as it was.
                this.CIFS.ulReInitialDevice = 0x01;
            }
            else if (deviceSetAndRead == "rs232" && this.CIFS.ulRS232_BaudRate != 0)
            {
                // The selected item's text is parsed as the baud rate. With nothing selected,
                // SelectedItem is null and the call throws.
                this.CIFS.ulRS232_BaudRate = uint.Parse(BaudRateCom.SelectedItem.ToString());
                // Data-bits index 0 means 7 bits and index 1 means 8. Stop-bits index 0 means 1
                // and index 1 means 2. Other indices keep the stored values.
                if (DatabitsCom.SelectedIndex == 0)
                {
                    this.CIFS.umRS232_DataBits = 7;
                }
                else if (DatabitsCom.SelectedIndex == 1)
                {
                    this.CIFS.umRS232_DataBits = 8;
                }
                this.CIFS.umRS232_Parity = (ushort)(ParityCom.SelectedIndex);
                if (StopBitsCom.SelectedIndex == 0)
                {
                    this.CIFS.umRS232_StopBits = 1;
                }
                else if (StopBitsCom.SelectedIndex == 1)
                {
                    this.CIFS.umRS232_StopBits = 2;
                }
                this.CIFS.umRS232_FlowCtrl = (ushort)(FlowControlCom.SelectedIndex);
                this.CIFS.ulReInitialDevice = 0x08;
            }
            else if (deviceSetAndRead == "wifi" && this.CIFS.ausWifi_IP != null)
            {
                this.CIFS.ausWifi_IP = Tool.ConvertTool.StringToHexToByteArray(IPTxt.Text + ".0.0.0.0");
                this.CIFS.ausWifi_Gateway = Tool.ConvertTool.StringToHexToByteArray(GatewayTxt.Text + ".0.0.0.0");
                this.CIFS.ausWifi_NetMask = Tool.ConvertTool.StringToHexToByteArray(MaskTxt.Text + ".0.0.0.0");
                // Mode index 0 takes the port from the AP port box, and any other mode takes it
                // from the station port box.
                if (WifiModeCome.SelectedIndex == 0)
                {
                    this.CIFS.umWifi_PortNum = ushort.Parse(APPortNoTxt.Text);
                }
                else
                {
                    this.CIFS.umWifi_PortNum = ushort.Parse(PortNoTxt.Text);
                }
                this.CIFS.umWifi_EnDHCP = (ushort)(IPModeCome.SelectedIndex);
                this.CIFS.usWifi_Mode = Convert.ToByte(WifiModeCome.SelectedIndex);
                // Auth index 0 sends 0, index 1 sends 2 and index 2 sends 3. Any other index keeps
                // the stored value.
                if (AuthCom.SelectedIndex == 1)
                {
                    this.CIFS.usWifi_AuthMode = Convert.ToByte(2);
                }
                else if (AuthCom.SelectedIndex == 2)
                {
                    this.CIFS.usWifi_AuthMode = Convert.ToByte(3);
                }
                else if (AuthCom.SelectedIndex == 0)
                {
                    this.CIFS.usWifi_AuthMode = Convert.ToByte(0);
                }
                // Encryption index 0 sends 0, index 1 sends 3 and index 2 sends 4. Any other index
                // keeps the stored value.
                if (EncrypCom.SelectedIndex == 0)
                {
                    this.CIFS.usWifi_EncryptAlgorithm = Convert.ToByte(0);
                }
                else if (EncrypCom.SelectedIndex == 1)
                {
                    this.CIFS.usWifi_EncryptAlgorithm = Convert.ToByte(3);
                }
                else if (EncrypCom.SelectedIndex == 2)
                {
                    this.CIFS.usWifi_EncryptAlgorithm = Convert.ToByte(4);
                }
                this.CIFS.assWifi_AP_Name = APNameTxt.Text;
                this.CIFS.assAPSSID = APSSIDTxt.Text;
                this.CIFS.assPassword = PwdTxt.Password;
                this.CIFS.ulReInitialDevice = 0x02;
            }
            else if (deviceSetAndRead == "bluetooth" && this.CIFS.ausBTDeviceName != null)
            {
                // The PIN is copied into a fixed 8-byte array with zero padding, so "1234" fills
                // bytes 0–3 and leaves bytes 4–7 at zero. A PIN longer than 8 characters throws
                // IndexOutOfRangeException.
                int len = BluePinTxt.Text.Length;
                this.CIFS.ausBTDeviceName = BlueNameTxt.Text;
                string assData = BluePinTxt.Text;
                byte[] aucData = new byte[8];
                for (int i = 0; i < len; i++)
                {
                    aucData[i] = Encoding.Default.GetBytes(assData)[i];
                }
                this.CIFS.ausBTPincode = aucData;
                this.CIFS.ulReInitialDevice = 0x04;
            }

            else if (deviceSetAndRead == "TID")
            {
                this.CIFS.usGapDetType = Convert.ToByte(GapDetTypeCom.SelectedIndex);
            }
            // iLength is the marshaled struct size, captured before the two extra bytes are
            // inserted below.
            DeviceData = StructToBytes(DEVICE_SETTING);
            int iLength = DeviceData.Length;
            //API
            string Preamble = "&SET,DV," + Interface + "," + iLength + ",";
            //Msg 
            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            byte[] Postamble = Encoding.Default.GetBytes("\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            {
                serialData.Add(tPreamble[i]);
            }
            for (int i = 0; i < DeviceData.Length; i++)
            {
                serialData.Add(DeviceData[i]);
            }
            // Each insert lands just before the last four struct bytes, so the two zeros end up
            // adjacent ahead of them. For a 100-byte struct, the header says 100 while 102 bytes
            // sit between the header and CR LF.
            serialData.Insert(serialData.Count - 4, 0x00);
            serialData.Insert(serialData.Count - 4, 0x00);
            for (int i = 0; i < Postamble.Length; i++)
            {
                serialData.Add(Postamble[i]);
            }

            // Unlike the RFM and RFID builders, DeviceData ends up holding the complete frame,
            // header and CR LF included.
            DeviceData = serialData.ToArray();
            return DeviceData;
        }

        /// <summary>
        /// 把結構體轉陣列
        /// </summary>
        /// <param name="sendStructType">結構體型態</param>
        /// <returns>設定值陣列(BYTE)</returns>
        public byte[] StructToBytes(int sendStructType)
        {
            // Codes 0–6 pick a struct type to size. Any other code leaves iSize at 0 and yields an
            // empty array.
            int iSize = 0;
            //取結構體長度
            switch (sendStructType)
            {
                case 0://讀取通訊介面
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.CommInterfaceSetting.DEVICE_SETTING));
                    break;
                case 1://讀取通用設定參數
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.GenericSettings.GN_SETTING));
                    break;
                case 2://讀取系統設定參數
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.SystemSettings.SY_SETTING));
                    break;
                case 3://讀取列印設定參數
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.PrinterSettings.PI_SETTING));
                    break;
                case 4://讀取RFID設定參數
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.RFIDSettings.RFID_SETTING));
                    break;
                case 5://讀取RFID Module 參數
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.RFIDModuleSettings.RFIDModule_SETTING));
                    break;
                case 6://讀取RFID Data參數
                    iSize = Marshal.SizeOf(typeof(PirnterUtility.Struct.ReadRFIDSettings.ReadRFID_SETTING));
                    break;
            }

            //Both managed and unmanaged buffers required.
            byte[] bytes = new byte[iSize];
            // The unmanaged buffer is released in the finally block, even when marshaling throws.
            IntPtr ptr = Marshal.AllocHGlobal(iSize);
            try
            {
                //先轉結構體轉壘端

                switch (sendStructType)
                {
                    case 0://讀取通訊介面
                        Marshal.StructureToPtr(CIFS, ptr, true);
                        Marshal.Copy(ptr, bytes, 0, iSize);
                        break;
                    case 1://讀取通用設定參數
                        Marshal.StructureToPtr(GNS, ptr, true);
                        Marshal.Copy(ptr, bytes, 0, iSize);
                        break;
                    case 2://讀取系統設定參數
                        Marshal.StructureToPtr(SYS, ptr, true);
                        Marshal.Copy(ptr, bytes, 0, iSize);
                        break;
                    case 3://讀取列印設定參數
                        Marshal.StructureToPtr(PIS, ptr, true);
                        Marshal.Copy(ptr, bytes, 0, iSize);
                        break;
                    case 4://讀取RFID設定參數
                        Marshal.StructureToPtr(RFID, ptr, true);
                        Marshal.Copy(ptr, bytes, 0, iSize);
                        break;
                    case 5://讀取RFID Module 參數
                        Marshal.StructureToPtr(RFM, ptr, true);
                        Marshal.Copy(ptr, bytes, 0, iSize);
                        break;
                }
                //壘端轉陣列
                return bytes;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
        /// <summary>
        /// Judge if filename contains CN text or not
        /// </summary>
        /// <param name="fName"></param>
        /// <returns>If fName contains CN, true; else, false.</returns>
        private bool isFileNameContainCN(string fName) {
            // Returns true at the first character in U+4E00..U+9FBB, the CJK Unified Ideographs
            // block. For example, "標籤.prn" gives true, while "label.prn" and the empty string give
            // false. A null name throws NullReferenceException.
            bool isContainCN = false;
            char[] ch = fName.ToCharArray();
            for (int i = 0; i < ch.Length; i++)
            {
                if ((ch[i] >= 0x4e00) && (ch[i] <= 0x9fbb))
                {
                    isContainCN = true;
                    break;
                }
                else
                {
                    isContainCN = false;
                }
            }
            return isContainCN;
        }

        /// <summary>
        /// Builds "&amp;FILEUPLOAD,&lt;Interface&gt;,&lt;bank&gt;,&lt;size&gt;,&lt;name&gt;,"
        /// followed by the binData bytes and CR LF.
        /// </summary>
        private byte[] ConvertUploadFiletoArray(string Interface)
        {

            string FileName = FileNameTxt.Text;
            // Every non-digit is stripped before parsing, so "1,024 bytes" becomes 1024. Text
            // without digits makes int.Parse throw FormatException.
            int FileSize = int.Parse(Regex.Replace(FileSizeTxt.Text, "[^0-9]", ""));

            string MemorybankSelect = null;
            string Preamble;
            // Memory index 0 sends "r", 1 sends "f" and 2 sends "e". Any other index leaves null,
            // which concatenates as an empty field.
            switch (MemoryCom.SelectedIndex)
            {
                case 0:
                    MemorybankSelect = "r";
                    break;
                case 1:
                    MemorybankSelect = "f";
                    break;
                case 2:
                    MemorybankSelect = "e";
                    break;
            }
            // For example, Interface "A", flash, size 1024 and name "logo.bmp" give
            // "&FILEUPLOAD,A,f,1024,logo.bmp,".
            Preamble = "&FILEUPLOAD," + Interface  + "," + MemorybankSelect + "," + FileSize + "," + FileName + ",";
            //Msg 


            byte[] tPreamble = Encoding.Default.GetBytes(Preamble);
            byte[] Postamble = Encoding.Default.GetBytes("\r\n");
            List<byte> serialData = new List<byte>();
            for (int i = 0; i < tPreamble.Length; i++)
            {
                serialData.Add(tPreamble[i]);
            }
            // The size in the header comes from the text box, not from binData.Length.
            for (int i = 0; i < binData.Length; i++)
            {
                serialData.Add(binData[i]);
            }
            for (int i = 0; i < Postamble.Length; i++)
            {
                serialData.Add(Postamble[i]);
            }
            return serialData.ToArray();
        }

        /// <summary>
        /// Turns a file-list reply into lvUsers1 items, reading the buffer from offset addFBLen
        /// onward.
        /// </summary>
        private void SETFileListData(byte[] buffer, int addFBLen)
        {
            InitializeComponent();
            items = new List<FileListItems>();
            lvUsers1.ItemsSource = null;
            string text = null;
            // Convert.ToChar maps each byte to the character with the same code, so a multi-byte
            // name shows up as several separate characters.
            for (int i = addFBLen; i < buffer.Length; i++)
            {
                text += Convert.ToChar(buffer[i]);
            }
            // If the buffer is no longer than addFBLen, text stays null and Contains throws
            // NullReferenceException. A reply containing "FB:1\r\n" takes the no-data branch.
            if (text.Contains("FB:1\r\n") == false)
            {
                text = null;
                for (int i = addFBLen; i < buffer.Length; i++)
                {
                    // An entry whose text so far is exactly "FB:" is cleared, which drops that
                    // prefix from the front of the next name.
                    if (text == "FB:")
                    {
                        text = null;
                    }
                    text += Convert.ToChar(buffer[i]);
                    // The i < Length-2 test keeps i+2 in bounds. Tracing "FB:a.prn\r\nb.bmp\r\n":
                    // "FB:" is dropped, "a.prn" is added when CR LF follows 'n', then i skips past
                    // CR LF and "b.bmp" is added the same way.
                    if ((i < (buffer.Length - 2)) && (buffer[i + 1] == 0x0d) && (buffer[i + 2] == 0x0a))
                    {

                        items.Add(new FileListItems()
                        {
                            ItemName = text,
                        });
                        text = null;
                        i += 2;
                    }
                }
                if (items != null)
                {
                    lvUsers1.ItemsSource = items;
                    // Any trailing characters not followed by CR LF are passed to FileContentTxt
                    // through the dispatcher at Background priority.
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new ReceiveMessageUIUpdateDelegate(ReceiveMessageUIUpdate), FileContentTxt, text);
                    text = null;
                    return;
                }
            }
            else
            {
                // The single placeholder entry is read from the window's "FileListNoData"
                // resource.
                items.Add(new FileListItems()
                {
                    ItemName = this.FindResource("FileListNoData") as String,
                });
                lvUsers1.ItemsSource = items;
            }


        }
    }
}
