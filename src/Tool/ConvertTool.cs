/*
 * Converts raw printer reply bytes into structs and text, and dotted number text back into bytes.
 * BytesToStruct copies bytes into unmanaged memory and marshals them as the given struct type; the
 * other helpers format, trim or parse byte arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace PirnterUtility.Tool
{
    class ConvertTool
    {
        /// <summary>
        /// The struct size comes from Marshal.SizeOf, so a longer input is cut: a 10-byte reply for
        /// an 8-byte struct uses bytes 0 to 7 only. The finally block frees the unmanaged buffer on
        /// every path.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, Type type)
        {
            int size = Marshal.SizeOf(type);
            IntPtr buffer = IntPtr.Zero;
            try
            {
                if (bytes.Length < size)
                {
                    // A short reply fills the start of a whole struct; the rest reads as zero
                    buffer = Marshal.AllocHGlobal(size);
                    Marshal.Copy(bytes, 0, buffer, bytes.Length);
                    // AllocHGlobal does not clear memory, so this loop, not the copy above, is
                    // what puts zeros after the received bytes.
                    for (int i = 0; i < size; i++)
                    {
                        Marshal.WriteByte(buffer, i, i < bytes.Length ? bytes[i] : (byte)0);
                    }
                    return Marshal.PtrToStructure(buffer, type);
                }
                else
                {
                    buffer = Marshal.AllocHGlobal(size);
                    Marshal.Copy(bytes, 0, buffer, size);
                    for (int i = 0; i < size; i++)
                    {
                        Marshal.WriteByte(buffer, i, bytes[i]);
                    }
                    return Marshal.PtrToStructure(buffer, type);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public static String getCombineValue(byte[] data, string dataType)
        {
            String value = null;
            for (int i = 0; i < data.Length; i++)
            {
                if (dataType == "MAC")
                {
                    if (i == data.Length - 1)
                    {
                        value += data[i].ToString("X2");
                    }
                    else
                    {
                        value += data[i].ToString("X2") + ":";
                    }
                }
                else
                {
                    if (i == data.Length - 1)
                    {
                        value += data[i].ToString();
                    }
                    else
                    {
                        value += data[i].ToString() + ".";
                    }
                }
            }

            return value;
        }

        public static byte[] removeRedundantByte(byte[] recBuffer)
        {
            // Drops the last two and first three bytes: RemoveAt(Length - 2) runs on the already
            // shortened list, where that index is the new last byte. An 8-byte input keeps its
            // original bytes 3 to 5; fewer than five bytes makes a removal throw.
            List<byte> newrecBuffer = recBuffer.ToList();
            newrecBuffer.RemoveAt(recBuffer.Length - 1);
            newrecBuffer.RemoveAt(recBuffer.Length - 2);
            newrecBuffer.RemoveAt(0);
            newrecBuffer.RemoveAt(0);
            newrecBuffer.RemoveAt(0);

            return newrecBuffer.ToArray();
        }


        public static byte[] StringToHexToByteArray(string datastring)
        {
            byte[] mSendBytes = null;
            try
            {
                // Each part is one byte, so a part that is not a number from 0 to 255 is refused
                string dataString_new = string.Concat(datastring.Split('.').Select(x => byte.Parse(x).ToString("X2")));
                var afterConvert = dataString_new.Replace(" ", "");
                mSendBytes = Enumerable.Range(0, afterConvert.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(afterConvert.Substring(x, 2), 16)).ToArray();
            }
            catch (Exception)
            {

                MessageBox.Show(Application.Current.MainWindow.FindResource("HexStringError") as string);
            }

            return mSendBytes;
        }

    }
}
