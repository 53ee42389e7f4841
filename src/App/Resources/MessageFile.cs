using System;
using System.Text;
using System.Runtime.InteropServices;

using Dorveren.SunSystems.V4.Exceptions;
using Dorveren.SunSystems.V4.Common;

namespace Dorveren.SunSystems.V4.App.Resources
{
	/// <summary>
	/// Encapsulates Sun4 Message Files
	/// </summary>
	public class MessageFile
	{
		/// <summary>
		/// The imported MESSAGE function from Openspan
		/// </summary>
		/// <param name="bytes">A byte buffer containing an encoded request with the language id prefix</param>
		/// <returns>The output is a string terminated by the / character</returns>
		/// <remarks>Unicode will not work because a char on the Unmanaged side is ODBC Ascii</remarks>
		[DllImport("ResourceAccess", EntryPoint = "GETMESSAGE")]
		static extern private int GetMessage(byte[] bytes);

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <param name="system">The two letter-constant code identifying the Sun4 system that
		/// this message belongs to</param>
		/// <param name="id">The Sun4 specified message id.</param>
		/// <param name="langcode">The langcode.</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="msgBytes">The msg bytes.</param>
		/// <returns></returns>
		public bool GetMessage(string system, string id, string langcode, Encoding encoding, out byte[] msgBytes)
		{
			// Same as the full overload with indicators left out.
			return GetMessage(system, id, langcode, false, encoding, out msgBytes);
		}

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <param name="system">The system.</param>
		/// <param name="id">The id.</param>
		/// <param name="langcode">The langcode.</param>
		/// <param name="includeIndicators">if set to <c>true</c> [include indicators].</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="msgBytes">The MSG bytes.</param>
		/// <returns></returns>
		public bool GetMessage(string system, string id, string langcode, bool includeIndicators, Encoding encoding, out byte[] msgBytes)
		{
			bool rval = GetFullMessage(system, id, langcode, includeIndicators, encoding, out msgBytes);

			// A Sun4 message is a mixture of deduced model messages
			// and custom message, these are separated by seven successive
			// '/' characters starting at position 10.
			//               1         2         3         4         
			//     0123456789012345678901234567890123456789012345678
			//      AAABBVVVV1EUR///////SSSSSSSSSSSSSSSSSSSSSSSSSS
			// System message does not include the custom message if 
			// the separator is found truncate the message buffer.
			if (msgBytes.Length > 10)
			{
				// Only buffers longer than 10 bytes are scanned; the cut is made at the first pair
				// of consecutive '/' bytes.
				int length = 0, consecutive = 0;

				foreach(byte b in msgBytes)
				{
					if (b == (byte)'/')
					{
						consecutive++;
					}
					else
					{
						consecutive = 0;
					}

					length ++;

					// 2 consecutive '/' characters means end of message
					if (consecutive == 2)
					{
						break;
					}
				}

				// Example: "Text//more" counts 6 bytes up to the second '/', and minus 2 leaves
				// "Text". Without a "//" the whole buffer is kept.
				int msgLength = length;

				// Adjust the length by two characters if we bailed out early
				if (consecutive == 2)
				{
					msgLength -= 2;
				}
				
				byte[] msgs = new byte[msgLength];
				Array.Copy(msgBytes, 0, msgs, 0, msgLength);

				msgBytes = msgs;
			}
			return rval;
		}

		/// <summary>
		/// Gets the full message.
		/// </summary>
		/// <param name="system">The system.</param>
		/// <param name="id">The id.</param>
		/// <param name="langcode">The langcode.</param>
		/// <param name="includeIndicators">if set to <c>true</c> [include indicators].</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="msgBytes">The MSG bytes.</param>
		/// <returns></returns>
		public bool GetFullMessage(string system, string id, string langcode, bool includeIndicators, Encoding encoding, out byte[] msgBytes)
		{
			// Example: id "12" becomes "0012" and langcode "1" becomes "01"; longer values stay as
			// they are.
			id = id.PadLeft(4, '0');	// pad with leading zeros
			langcode = langcode.PadLeft(2, '0');	// pad with leading zeros
			int messageNumber;

			Int32.TryParse(id, out messageNumber);

			system = Sun4SystemCodeMapper.GetSystemCodeByBackendModule(system);

			int status = 0;

			// The request is language, mapped system code, four-digit id and a status digit that
			// starts at 0.
			string request = string.Format("{0}{1}{2}{3}", langcode, system, id, status);

			// The native call writes into this 100-byte buffer, so it has to hold the request and
			// the reply.
			byte[] mbytes = new byte[100];
			byte[] rbytes = encoding.GetBytes(request);
			Array.Copy(rbytes, mbytes, rbytes.Length);

			GetMessage(mbytes);

			// The status digit is read back from the request's last position; 3 means no message
			// files for the language.
			if (int.TryParse(encoding.GetString(mbytes, request.Length - 1, 1), out status) && (3 == status))
			{
				throw new NoMessageFilesFoundException(langcode);
			}

			int messageLength = Math.Min(mbytes.Length, 90);

			
			// request.Length is used as a byte offset, so the encoding must give one byte per
			// character.
			string msgString = encoding.GetString(mbytes, request.Length, messageLength).Trim();

			msgBytes = encoding.GetBytes(msgString);

			// +0 Langcode
			// +2 bits 0-7 System code
			// +4 message no
			// +8 indicator (0=info, 1=Warning 2=Error)
			// +10 message
			if (msgBytes.Length < 10)
			{
				// Replies shorter than the 10-byte header yield an empty message.
				msgString = "";
				msgBytes = encoding.GetBytes(msgString);
			}
			else if (!includeIndicators)
			{
				// Without indicators, the 10-byte header of language, system, number and indicator
				// is dropped.
				int msgLength =  msgBytes.Length-10;
				byte[] msgs = new byte[msgLength];
				Array.Copy(msgBytes, 10, msgs, 0, msgLength);
				msgBytes = msgs;
			}

			// Only status 0 returns true; any other status except 3 still returns the text that
			// was read.
			if (0 == status)
			{
				return true;
			}

			return false;
		}
	}
}
