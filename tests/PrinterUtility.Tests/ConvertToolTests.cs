/*
 * Checks ConvertTool's byte-to-struct path on hand-built printer replies. The cases are a framed
 * GN reply stripped and mapped onto GN_SETTING, a DEVICE_SETTING block read back with two inserted
 * bytes, a reply shorter than IP_INFO, and MAC formatting. Each test writes bytes at fixed
 * offsets, so any change to a struct's layout or packing shows up as a wrong field value or size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using PirnterUtility.Struct;
using PirnterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class ConvertToolTests
    {
        [Fact]
        public void FramedGNReplyIsStrippedAndMapped()
        {
            // payload as changeToGNData lays it out: int N at bytes N*4
            byte[] gn = new byte[338];
            BitConverter.GetBytes(3).CopyTo(gn, 1 * 4);     // slSpeed_ips
            BitConverter.GetBytes(2).CopyTo(gn, 24 * 4);    // slCoverCloseAutoFeed
            BitConverter.GetBytes(1).CopyTo(gn, 25 * 4);    // ulGapReverse
            // Bytes 104-105 hold a ushort, and 106 and 107 each hold a one-byte field. Both
            // asserts below rely on these fields being packed right after the int fields with no
            // padding.
            BitConverter.GetBytes((ushort)812).CopyTo(gn, 104);
            gn[106] = 1;
            gn[107] = 5;
            // The last payload byte, 337, must land in ausReserved[229], which puts the array's
            // start at 108 (337 - 229) and the struct's size at 338.
            gn[337] = 0x7E;
            // The reply is framed by an "FB:" prefix and a CRLF tail; removeRedundantByte must
            // strip both and leave exactly the 338 payload bytes.
            var reply = new List<byte>(Encoding.ASCII.GetBytes("FB:"));
            reply.AddRange(gn);
            reply.AddRange(Encoding.ASCII.GetBytes("\r\n"));

            byte[] data = ConvertTool.removeRedundantByte(reply.ToArray());
            var gns = (GenericSettings.GN_SETTING)ConvertTool.BytesToStruct(data, typeof(GenericSettings.GN_SETTING));

            Assert.Equal(gn, data);
            Assert.Equal(338, Marshal.SizeOf(typeof(GenericSettings.GN_SETTING)));
            Assert.Equal(3, gns.slSpeed_ips);
            Assert.Equal(2, gns.slCoverCloseAutoFeed);
            Assert.Equal(1, gns.ulGapReverse);
            Assert.Equal(812, gns.umCalibrateLabelLen);
            Assert.Equal(1, gns.usIsContinueLabelRemoveBlank);
            Assert.Equal(5, gns.usReserveBlankLen_mm);
            Assert.Equal(0x7E, gns.ausReserved[229]);
        }

        [Fact]
        public void DeviceBlockAsWrittenReadsBack()
        {
            var cifs = new CommInterfaceSetting.DEVICE_SETTING
            {
                ausEthernet_IP = new byte[] { 192, 168, 1, 10 },
                ausEthernet_NetMask = new byte[4],
                ausEthernet_Gateway = new byte[4],
                assNETName = "Printer1",
                ulRS232_BaudRate = 115200,
                ausWifi_IP = new byte[4],
                ausWifi_Gateway = new byte[4],
                ausWifi_NetMask = new byte[4],
                assAPSSID = "Office",
                ausBTDeviceName = "BT-Printer",
                ausBTPincode = Encoding.ASCII.GetBytes("1234\0\0\0\0"),
                ulReInitialDevice = 4
            };
            // as StructToBytes and ConvertDeviceColumntoArray build it: 2 bytes before the last 4
            int size = Marshal.SizeOf(typeof(CommInterfaceSetting.DEVICE_SETTING));
            byte[] bytes = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(cifs, ptr, false);
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);
            var wire = new List<byte>(bytes);
            // The two zero bytes go in before the last 4 bytes. The read must still find every
            // field, and the part before the last 4 bytes must stay a multiple of 4.
            wire.InsertRange(wire.Count - 4, new byte[2]);

            var read = (CommInterfaceSetting.DEVICE_SETTING)ConvertTool.BytesToStruct(wire.ToArray(), typeof(CommInterfaceSetting.DEVICE_SETTING));

            Assert.Equal(0, (wire.Count - 4) % 4);
            Assert.Equal("192.168.1.10", ConvertTool.getCombineValue(read.ausEthernet_IP, "IP"));
            Assert.Equal("Printer1", read.assNETName);
            Assert.Equal(115200u, read.ulRS232_BaudRate);
            Assert.Equal("Office", read.assAPSSID);
            Assert.Equal("BT-Printer", read.ausBTDeviceName);
            // The pincode is a fixed 8-byte array, so its zero fill is removed to compare only the
            // typed digits.
            Assert.Equal("1234", Encoding.ASCII.GetString(read.ausBTPincode).Replace("\0", ""));
        }

        [Fact]
        public void ShortReplyLeavesTheRestOfTheStructZero()
        {
            // Only 4 bytes are given for a struct that holds IP, netmask and gateway.
            // BytesToStruct must fill the address and leave the other arrays as four zeros.
            var ip = (IPINFO.IP_INFO)ConvertTool.BytesToStruct(new byte[] { 192, 168, 1, 10 }, typeof(IPINFO.IP_INFO));

            Assert.Equal("192.168.1.10", ConvertTool.getCombineValue(ip.ausAddr_IP, "IP"));
            Assert.Equal(new byte[4], ip.ausAddr_NetMask);
            Assert.Equal(new byte[4], ip.ausAddr_Gateway);
        }

        [Fact]
        public void MacIsHexWithColons()
        {
            // Each byte becomes two uppercase hex digits, so 0x00 keeps its leading zero, and the
            // bytes are joined by colons.
            Assert.Equal("00:1A:2B:3C:4D:5E", ConvertTool.getCombineValue(new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E }, "MAC"));
        }
    }
}
