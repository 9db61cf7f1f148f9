/*
 * Packs integers into bytes and reads them back, most significant byte first.
 */
namespace Engine
{
	public sealed class BigEndianBitConverter : EndianBitConverter
	{
		public sealed override bool IsLittleEndian()
		{
			return false;
		}

        public sealed override Endianness Endianness
		{
			get { return Endianness.BigEndian; }
		}
		/// <summary>
		/// Fills from the last slot backward, so 0x0102 written as two bytes at index 0 gives
		/// buffer[0]=0x01 and buffer[1]=0x02, and higher bytes beyond the count are dropped.
		/// </summary>
		protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
		{
			int endOffset = index+bytes-1;
			for (int i=0; i < bytes; i++)
			{
				buffer[endOffset-i] = unchecked((byte)(value&0xff));
				value = value >> 8;
			}
		}
		protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
		{
			long ret = 0;
			for (int i=0; i < bytesToConvert; i++)
			{
				ret = unchecked((ret << 8) | buffer[startIndex+i]);
			}
			return ret;
		}
	}
}
