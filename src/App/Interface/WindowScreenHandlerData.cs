using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Dorveren.SunSystems.V4.App.Interface
{
#pragma warning disable 1591

    public class WindowScreenHandlerData : ScreenHandlerData
    {
        /// <summary>
        /// Reads a string from the passed pointer
        /// </summary>
        /// <param name="actionPtr"></param>
        /// <param name="encoding"></param>
        public WindowScreenHandlerData(IntPtr actionPtr, Encoding encoding)
            : base(actionPtr, encoding)
        {
        }

        /// <summary>
        /// Copies the given status and string to the return buffer
        /// </summary>
        /// <param name="status"></param>
        /// <param name="value"></param>
        public void SetReturnValue(byte status, string value)
        {
            //Writes the Action byte
            Marshal.WriteByte(_ptr, 0, status);
            //Padds the string if needed
            byte[] sourceData = _encoding.GetBytes(value);
            // Byte 0 holds the status, so the text fills bytes 1-159. Longer text is cut at 159
            // bytes, and shorter text is padded with spaces.
            for (int i = 0; i < (DATA_LENGTH - 1); i++)
            {
                if (i < sourceData.Length)
                {
                    Marshal.WriteByte(_ptr, i + 1, sourceData[i]);
                }
                else
                {
                    Marshal.WriteByte(_ptr, i + 1, (byte)32);
                }
            }
            //Copy the return buffer
            _data = Marshal.PtrToStringAnsi(_ptr, DATA_LENGTH);
        }

    }
#pragma warning restore 1591
}
