/*
 * Pins the reply parsing of USBConnect and RS232Connect with fixed inputs. It covers reading the
 * size line, mapping setting replies to 1, 0 or -1, and the end rules of ReadReply with scripted
 * read delegates. It also covers which commands get the long RS232 timeout and removing the frame
 * around a data block.
 */
using System;
using System.Text;
using PirnterUtility.Tool;
using Xunit;

namespace PrinterUtility.Tests
{
    public class LinkTests
    {
        static byte[] Bytes(string s) => Encoding.ASCII.GetBytes(s);

        [Fact]
        public void SizeLineGivesLengthOrError()
        {
            string error;
            // A size line of "FB:", digits and CRLF gives the number and an empty error; bytes
            // after the line are ignored.
            Assert.Equal(340, USBConnect.SizeOf(Bytes("FB:340\r\n\0\0\0\0"), out error));
            Assert.Equal("", error);
            // An N reply is passed back as the error text. A G, a zero size and a line cut off
            // before CRLF all report "0".
            USBConnect.SizeOf(Bytes("FB:N\r\n"), out error);
            Assert.Equal("N", error);
            USBConnect.SizeOf(Bytes("FB:G\r\n"), out error);
            Assert.Equal("0", error);
            USBConnect.SizeOf(Bytes("FB:0\r\n"), out error);
            Assert.Equal("0", error);
            USBConnect.SizeOf(Bytes("FB:34"), out error);
            Assert.Equal("0", error);
        }

        [Fact]
        public void SettingReplyRules()
        {
            // OK counts as success only when a second argument is given; FB:1 counts without one,
            // and NG gives 0 regardless.
            Assert.Equal(1, USBConnect.SettingResult("OK\r\n", "done"));
            Assert.Equal(-1, USBConnect.SettingResult("OK\r\n", null));
            Assert.Equal(1, USBConnect.SettingResult("FB:1\r\n", null));
            Assert.Equal(0, USBConnect.SettingResult("NG\r\n", "done"));
        }

        [Fact]
        public void TextReplyEndsAfterAPauseBlockWaitsUntilFull()
        {
            // reads give "FB:", nothing once, "OK\r\n", then nothing
            string[] parts = { "FB:", "", "OK\r\n" };
            // The empty second read shows that text mode does not stop at the first empty read:
            // all 7 bytes of "FB:OK\r\n" must arrive.
            int call = 0;
            Func<byte[], int, int, int, int> read = (b, offset, count, wait) =>
            {
                byte[] part = Bytes(call < parts.Length ? parts[call++] : "");
                part.CopyTo(b, offset);
                return part.Length;
            };
            byte[] text = new byte[64];
            Assert.Equal(7, USBConnect.ReadReply(read, text, false, 3000));

            call = 0;
            byte[] block = new byte[10];
            DateTime start = DateTime.Now;
            // Seven bytes never fill the 10-byte block, so the call returns only once the full 300
            // ms wait has passed.
            Assert.Equal(7, USBConnect.ReadReply(read, block, true, 300));
            Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(300));

            // a byte every 200 ms: the 300 ms wait counts from the last byte, not from the send
            Func<byte[], int, int, int, int> slow = (b, offset, count, wait) =>
            {
                System.Threading.Thread.Sleep(200);
                b[offset] = 1;
                return 1;
            };
            // Each byte arrives 200 ms after the previous one, under the 300 ms wait, so all 5 are
            // read even though the whole read takes about 1000 ms.
            Assert.Equal(5, USBConnect.ReadReply(slow, new byte[5], true, 300));
        }

        [Fact]
        public void Rs232WaitsLongForTagReadsModuleWritesAndFlashFiles()
        {
            Assert.Equal(USBConnect.LongTimeout, RS232Connect.TimeoutFor(Bytes("&GET,RFTI,R,s\r\n")));
            Assert.Equal(USBConnect.LongTimeout, RS232Connect.TimeoutFor(Bytes("&SET,RFM,R,130,")));
            // For FILEDELETE the third field decides: f gets the long wait and r the normal one.
            Assert.Equal(USBConnect.LongTimeout, RS232Connect.TimeoutFor(Bytes("&FILEDELETE,R,f,A.PRN\r\n")));
            Assert.Equal(USBConnect.ReplyTimeout, RS232Connect.TimeoutFor(Bytes("&FILEDELETE,R,r,A.PRN\r\n")));
            Assert.Equal(USBConnect.ReplyTimeout, RS232Connect.TimeoutFor(Bytes("&WIFI_OLDMODULECHECK,r\r\n")));
        }

        [Fact]
        public void UsbDataReplyIsTheBlockAlone()
        {
            // With or without the "FB:" prefix, the data bytes come back without the CRLF.
            Assert.Equal(Bytes("GN1"), USBConnect.DataBlock(Bytes("FB:GN1\r\n"), 3));
            Assert.Equal(Bytes("GN1"), USBConnect.DataBlock(Bytes("GN1\r\n"), 3));
        }
    }
}
