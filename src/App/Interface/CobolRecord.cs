using System;

namespace Dorveren.SunSystems.V4.App.Interface
{
	/// <summary>
	/// A Cobol Record object refers to a single item within a Cobol data structure in an 
	/// interface with the Cobol supervisor concerned.  Each Cobol Record can be a string
	/// or numeric value which can be read and interpreted as its native type.
	/// </summary>
	public class CobolRecord
	{
		int _offset;			//Relative offset from the start of the data structure.
		int _length;			//Actual length of the record, PIC X(n) will contain the actual size of the string

		/// <summary>
		/// Default constructor
		/// </summary>
		public CobolRecord() 
		{
			// A zero-length record at offset 0 serves as the anchor for the first relative record.
			_offset = 0;
			_length = 0;
		}

		/// <summary>
		/// Constructor for a Cobol Record which sets the offset and length of the record
		/// relative to an existing record or start of the data structure.
		/// </summary>
		/// <param name="relativeTo">An existing CobolRecord which we are relative to.</param>
		/// <param name="length">The actual length of the new record.</param>
		public CobolRecord(CobolRecord relativeTo, int length) 
		{
			// Each record starts where the previous one ends, so records must be built in layout
			// order. For example, a record at 10 of length 5 puts the next one at 15.
			_offset = relativeTo._offset + relativeTo._length;
			_length = length;
		}

		/// <summary>
		/// Gets a string representation of the record value from the memory location indicated by
		/// the combination of the memory position (base) and the offset of the record.
		/// </summary>
		/// <param name="basePtr">The memory location of the data structure.</param>
		/// <returns>String value from Cobol data structure, up to the first null byte.</returns>
		public string GetStringRecord(IntPtr basePtr) 
		{
			int offset = _offset;
			int length = _length;
			byte[] temp = new byte[length];
			int x = 0;

			// Reads at most Length bytes and stops early at a zero byte. Trailing spaces are kept.
			for(; length > 0; length--) 
			{
				byte myByte = System.Runtime.InteropServices.Marshal.ReadByte(basePtr, offset);
				if(myByte == 0) 
					break;
				
				temp[x++] = myByte;
				offset++;
			}
			return System.Text.Encoding.ASCII.GetString(temp, 0, x);
		}

		/// <summary>
		/// Sets a string representation of the record value from the memory location indicated by
		/// the combination of the memory position (base) and the offset of the record.
		/// </summary>
		/// <param name="basePtr">The memory location of the data structure.</param>
		/// <param name="value">The value to set for the memory location.</param>
		public void SetStringRecord(IntPtr basePtr, string value) 
		{
			// Non-ASCII characters are encoded as '?'.
			byte[] a = System.Text.Encoding.ASCII.GetBytes(value);
			SetStringRecordBytes(basePtr, a);
		}

		/// <summary>
		/// Sets raw bytes using the bytes provided to the memory location indicated by 
		/// the combination of the memory position (base) and the offset of the record.
		/// </summary>
		/// <param name="basePtr">The memory location of the data structure.</param>
		/// <param name="bytes">The bytes to set for the memory location.</param>
		public void SetStringRecordBytes(IntPtr basePtr, byte[] bytes) 
		{
			int offset = _offset;
			int length = _length;

			int i = 0;
			for(; length > 0; length--) 
			{
				// Input longer than the field is cut to Length. Shorter input is padded with
				// spaces, not zeros, so "AB" in a 5-byte field becomes "AB   ".
				if (i < bytes.Length) {
					System.Runtime.InteropServices.Marshal.WriteByte(basePtr, offset, bytes[i++]);
				} else {
					System.Runtime.InteropServices.Marshal.WriteByte(basePtr, offset, (byte) 0x20);
				}
				offset++;
			}
		}

		/// <summary>
		/// Accessor property for Offset.
		/// </summary>
		public int Offset 
		{
			get 
			{
				return _offset;
			}
		}

		/// <summary>
		/// Accessor property for Length.
		/// </summary>
		public int Length 
		{
			get 
			{
				return _length;
			}
		}
	}
}
