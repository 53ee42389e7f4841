using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Dorveren.SunSystems.V4.App.Interface
{
#pragma warning disable 1591

    /// <summary>
    /// Wraps a 160-byte native buffer. Bytes 0-61 hold text, 62-79 the non-SB amount, 80-97 the SB
    /// amount, 158 the decimal separator and 159 the thousands separator. All getters read the
    /// _value copy taken at the last parse, not live memory.
    /// </summary>
    public class ScreenHandlerData
    {

        //Constant declaration
        private const int CONTENT_AREA_LEN = 62;
        /// <summary>
        /// The non-SB amount starts where the text area ends, and 62 + 18 = 80 is exactly where the
        /// SB amount begins, so the two layouts never overlap.
        /// </summary>
        private const int NUM_DATA_OFFSET = 62;
        //Offset for SB
        private const int SB_NUM_DATA_OFFSET = 80;

        //Number of Data Integral Digits
        public const int NUM_DATA_INTEGRAL_DIGITS = 15;

        //Number of Data Characters after Decimal Places
        public const int NUM_DATA_FRACTIONAL_DIGITS = 3;

        //Plus or Minus sign (Only one Character)
        public const int NUM_DATA_SIGN_CHARS = 1;

        //CYYYYYYYYYYYYYYYDDD
        //Total lenght of Numeric Data (NUM_DATA_INTEGRAL_DIGITS +  NUM_DATA_FRACTIONAL_DIGITS + NUM_DATA_SIGN_CHARS)
        public const int NUM_DATA_LEN = 18;

        //For SB
        //From CYYYYYYYYYYYYYDDDDD
        //Number of Integral for SB
        public const int SB_NUM_DATA_INTEGRAL_DIGITS = 13;

        //Number of Data Characters after Decimal Places
        public const int SB_NUM_DATA_FRACTIONAL_DIGITS = 5;

        //Plus or Minus sign (Only one Character)
        public const int SB_NUM_DATA_SIGN_CHARS = 1;

        //Total lenght of Numeric Data (SB_NUM_DATA_INTEGRAL_DIGITS +  SB_NUM_DATA_FRACTIONAL_DIGITS + SB_NUM_DATA_SIGN_CHARS)
        public const int SB_NUM_DATA_LEN = 18;

        //LENGTH OF THE DATA STRING
        public const int DATA_LENGTH = 160;

        //Value of the Passed String
        protected byte[] _value;
        /// <summary>
        /// _data and _value are always replaced together by ParseDataFromIntPtr.
        /// </summary>
        protected String _data;
        /// <summary>
        /// Must point to at least DATA_LENGTH bytes for as long as this object is used, since every
        /// read and write touches up to 160 bytes.
        /// </summary>
        protected IntPtr _ptr;
        protected System.Text.Encoding _encoding;

        /// <summary>
        /// The buffer is read once here. Later changes made by the native side are not seen until a
        /// setter or ClearData reads it again.
        /// </summary>
        public ScreenHandlerData(IntPtr actionPtr, Encoding encoding)
        {
            _ptr = actionPtr;
            _encoding = encoding;
            _data = ParseDataFromIntPtr(actionPtr);
        }

        public override string ToString()
        {
            return _data.Trim();
        }

        public String Data
        {
            set
            {
                byte[] sourceData = _encoding.GetBytes(value);
                // At least CONTENT_AREA_LEN bytes are written, so shorter text blanks the whole
                // text area with spaces. Longer text runs into the numeric area, capped at
                // DATA_LENGTH. Bytes past the source length beyond 62 are left as they were.
                int length = Math.Max(sourceData.Length, CONTENT_AREA_LEN);
                for (int i = 0; i < length && i < DATA_LENGTH; i++)
                {
                    if (i < sourceData.Length)
                    {
                        Marshal.WriteByte(_ptr, i, sourceData[i]);
                    }
                    else
                    {
                        Marshal.WriteByte(_ptr, i, (byte)32);
                    }
                }
                // Reread so Data, TextValue and the numeric getters see the new bytes.
                _data = ParseDataFromIntPtr(_ptr);
            }

            get
            {
                return _data;
            }
        }

        /// <summary>
        /// This gets the Text Field
        /// Upto CONTENT_AREA_LEN
        /// </summary>
        public String TextValue
        {

            get
            {
                return ParseString(0, CONTENT_AREA_LEN);
            }
        }

        /// <summary>
        /// This clears off all the Data in buffer
        /// </summary>
        public void ClearData()
        {
            //Loop through all bytes
            for (int i = 0; i < DATA_LENGTH; i++)
            {
                Marshal.WriteByte(_ptr, i, (byte)32);
            }
            _data = ParseDataFromIntPtr(_ptr);
        }

        /// <summary>
        /// Parses only the 62-offset portion of the string
        /// </summary>
        public String NumericData
        {
            set
            {
                byte[] sourceData = _encoding.GetBytes(value);
                for (int i = 0; i < sourceData.Length; i++)
                {
                    // The byte count is not checked. The 18 bytes from ConvertToFixedPoint fill
                    // 62-79 exactly.
                    Marshal.WriteByte(_ptr, i + NUM_DATA_OFFSET, sourceData[i]);
                }
                _data = ParseDataFromIntPtr(_ptr);
            }
            get
            {
                return ParseString(NUM_DATA_OFFSET, NUM_DATA_LEN);
            }
        }

        public String SB_NumericData
        {
            set
            {
                byte[] sourceData = _encoding.GetBytes(value);
                for (int i = 0; i < sourceData.Length; i++)
                {
                    // The 18 bytes from ConvertToFixedPoint fill 80-97.
                    Marshal.WriteByte(_ptr, i + (int)SB_NUM_DATA_OFFSET, sourceData[i]);
                }
                _data = ParseDataFromIntPtr(_ptr);
            }
            get
            {
                // NUM_DATA_LEN and SB_NUM_DATA_LEN are both 18, so either gives the same span.
                return ParseString((int)SB_NUM_DATA_OFFSET, NUM_DATA_LEN);
            }
        }

        /// <summary>
        /// This function gets the numeric value of the buffer
        /// and applies the decimal places and decimal separator
        /// </summary>
        /// <param name="decimalPlaces"></param>
        /// <param name="decimalSeparator"></param>
        /// <returns></returns>
        public string GetNumericValue(int decimalPlaces, char decimalSeparator)
        {
            string currentSystem = Dorveren.SunSystems.V4.Model.SunSystems4Settings.CURRENT_SYSTEM.ValueString;
            // Only the exact value "SB" selects the SB layout. Any other value, including null,
            // uses the non-SB layout.
            bool isSBData = ("SB".Equals(currentSystem)) ? true : false;
            return GetNumericValue(decimalPlaces, decimalSeparator, isSBData);
        }

        /// <summary>
        /// This function gets the numeric value of the buffer
        /// and applies the decimal places and decimal separator
        /// </summary>
        /// <param name="places"></param>
        /// <param name="decimalSeparator"></param>
        /// <param name="isSBData"></param>
        /// <returns></returns>
        private string GetNumericValue(int places, char decimalSeparator, bool isSBData)
        {
            string formattedString = null;
            NumericFormatter nf = new NumericFormatter(0);
            //Set the places
            if (places >= 0)
                nf.DecimalPlaces = places;
            else
            {
                // A negative places value falls back to the configured setting, or to 5 for SB and
                // 2 otherwise when the setting does not parse as an int.
                int dp;
                if (isSBData)
                {
                    if (!int.TryParse(Dorveren.SunSystems.V4.Model.SunSystems4Settings.SB_DECIMAL_PLACES.ValueString, out dp))
                        dp = 5;
                }
                else
                {
                    if (!int.TryParse(Dorveren.SunSystems.V4.Model.SunSystems4Settings.DECIMAL_PLACES.ValueString, out dp))
                        dp = 2;
                }
                nf.DecimalPlaces = dp;
            }
            nf.DecimalSeparator = decimalSeparator;
            //Read the number from the buffer
            if (isSBData)
            {
                formattedString = nf.Format(SB_NumericData, true);
            }
            else
            {
                formattedString = nf.Format(NumericData);
            }
            //Return the formatted string
            return formattedString;
        }

        /// <summary>
        /// This function does the opposite -- sets the value to the numeric area
        /// after parsing it into fixed-point
        /// </summary>
        /// <param name="num"></param>
        public void SetNumericValue(string num)
        {
            //Parse to fixed point
            string str = ConvertToFixedPoint(num);
            //Set the value to the numeric area
            string currentSystem = Dorveren.SunSystems.V4.Model.SunSystems4Settings.CURRENT_SYSTEM.ValueString;
            if ("SB".Equals(currentSystem))
                SB_NumericData = str;
            else
                NumericData = str;
        }

        /// <summary>
        /// Returns the DecimalSeparator held in the buffer
        /// </summary>
        public char DecimalSeparator
        {
            // One byte from the copy is cast to char, so only single-byte separators come through.
            // 158 is 0x9E.
            get
            {
                //000 thousands separator at 0x9F
                //000 decimal Separator at 0x9E
                return (char)_value[158];
            }
        }

        /// <summary>
        /// Returns the ThousandSeparator held in the buffer
        /// </summary>
        public char ThousandSeparator
        {
            get
            {
                //000 thousands separator at 0x9F
                //000 decimal Separator at 0x9E
                return (char)_value[159];
            }
        }

        /// <summary>
        /// Gets the data as string
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public String GetDataString(int length)
        {
            return ParseString(0, length);
        }

        /// <summary>
        /// String extraction
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        protected string ParseString(int offset, int length)
        {
            // Array.Copy throws when offset + length runs past DATA_LENGTH, so GetDataString needs
            // a length of 160 or less.
            byte[] strtemp = new byte[length];
            //Copy from offset
            Array.Copy(_value, offset, strtemp, 0, length);
            string str = _encoding.GetString(strtemp);
            return str;
        }

        /// <summary>
        /// This function converts the decimal string to a 
        /// fixed point string
        /// </summary>
        /// <param name="dec"></param>
        /// <returns></returns>
        private string ConvertToFixedPoint(string dec)
        {
            //assume the number is in correct format
            dec = dec.Trim();
            //get sign character
            char signChar = ' ';
            // Only a leading '-' makes the value negative. A leading '+' is dropped, and no sign
            // means positive.
            if (dec.StartsWith("-"))
            {
                dec = dec.Substring(1);
                signChar = '-';
            }
            else if (dec.StartsWith("+"))
            {
                dec = dec.Substring(1);
                //Ignore the + Sign
            }
            //Get decimal portion
            int index = dec.IndexOf('.');
            string integral = (index < 0) ? dec : dec.Substring(0, index);
            // Without a '.', the fractional part becomes "0" and is then padded to all zeros.
            string fractional = (index < 0) ? "0" : dec.Substring(index + 1);
            //Adjust the portions to the layout of the current system
            string currentSystem = Dorveren.SunSystems.V4.Model.SunSystems4Settings.CURRENT_SYSTEM.ValueString;
            // An integral part that is too long keeps its rightmost digits. The fractional part is
            // cut, not rounded: in SB "1.234567" keeps "23456".
            if ("SB".Equals(currentSystem))
            {
                //adjust the integral portion as specified for SB
                if (integral.Length > SB_NUM_DATA_INTEGRAL_DIGITS)
                    integral = integral.Substring(integral.Length - SB_NUM_DATA_INTEGRAL_DIGITS);
                else
                    integral = integral.PadLeft(SB_NUM_DATA_INTEGRAL_DIGITS, '0');
                //adjust the fractional portion as specified  for SB
                fractional = fractional.PadRight(SB_NUM_DATA_FRACTIONAL_DIGITS, '0');
                if (fractional.Length > SB_NUM_DATA_FRACTIONAL_DIGITS)
                    fractional = fractional.Substring(0, SB_NUM_DATA_FRACTIONAL_DIGITS);

            }
            else
            {
                //adjust the integral portion as specified
                if (integral.Length > NUM_DATA_INTEGRAL_DIGITS)
                    integral = integral.Substring(integral.Length - NUM_DATA_INTEGRAL_DIGITS);
                else
                    integral = integral.PadLeft(NUM_DATA_INTEGRAL_DIGITS, '0');
                //adjust the fractional portion as specified
                fractional = fractional.PadRight(NUM_DATA_FRACTIONAL_DIGITS, '0');
                if (fractional.Length > NUM_DATA_FRACTIONAL_DIGITS)
                    fractional = fractional.Substring(0, NUM_DATA_FRACTIONAL_DIGITS);
            }

            //get the last digit and add it the sign character
            char lastDigitWithSign;
            // The sign is folded into the last fractional digit, so 15 + 3 digits fit in 18 bytes
            // with no separate sign byte.
            char lastDigit = char.Parse(fractional.Substring(fractional.Length - 1, 1));
            //if negative
            if (signChar == '-')
            {
                byte nbyte = 0x40;
                // Digits are 0x30-0x39, so OR 0x40 gives 0x70-0x79 ('p' to 'y'), while OR 0x30
                // leaves a digit unchanged. For example, non-SB "-12.5" becomes
                // "00000000000001250p".
                lastDigitWithSign = (char)(lastDigit | nbyte);
            }
            //if positive
            else
            {
                byte pbyte = 0x30;
                lastDigitWithSign = (char)(lastDigit | pbyte);
            }
            //remove the last digit of the fractional
            fractional = fractional.Substring(0, fractional.Length - 1);
            //creat output
            string output = integral + fractional + lastDigitWithSign.ToString();
            //return output
            return output;

        }

        /// <summary>
        /// Parses the whole unprocessed data string from IntPtr
        /// </summary>
        /// <param name="actionPtr"></param>
        /// <returns></returns>
        private string ParseDataFromIntPtr(IntPtr actionPtr)
        {
            // A new array is created on each parse, so a reference to an earlier array is not
            // updated.
            _value = new byte[DATA_LENGTH];
            //This line takes care of reading the native string
            Marshal.Copy(actionPtr, _value, 0, DATA_LENGTH);
            return _encoding.GetString(_value);
        }
    }
#pragma warning restore 1591
}
