/*
 * Reads two fixed-width text fields from the 160-byte snapshot that the base class copies from the
 * native pointer. Each field is decoded with the given encoding and trimmed of padding.
 */
using System;
using System.Text;

namespace Dorveren.SunSystems.V4.App.Interface
{
#pragma warning disable 1591

    public class OperatorButtonScreenHandlerData : ScreenHandlerData
    {
        const int CodeOffset = 0;
        const int CodeLength = 20;
        /// <summary>
        /// 20 + 140 ends exactly at DATA_LENGTH (160), so this field fills the rest of the buffer.
        /// </summary>
        const int TextOffSet = 20;
        const int TextLength = 140;

        public OperatorButtonScreenHandlerData(IntPtr actionPtr, Encoding encoding)
            : base(actionPtr, encoding)
        {
        }

        public String MacroName
        {
            get
            {
                return ParseString(CodeOffset, CodeLength).Trim();
            }
        }

        public String ButtonName
        {
            get
            {
                return ParseString(TextOffSet, TextLength).Trim();
            }
        }
    }
#pragma warning restore 1591
}
