/*
 * Turns numbers into bytes and back in one byte order; a subclass gives the order
 * (BigEndianBitConverter). Only the widths ByteArray reads and writes are offered.
 */
using System;

namespace Engine
{
    public abstract class EndianBitConverter
    {
        public abstract bool IsLittleEndian();

        public abstract Endianness Endianness { get; }

        /// <summary>
        /// Writes the low `bytes` bytes of value into buffer from index, in the subclass's byte
        /// order; the short and int overloads widen to long first, so only the width passed here
        /// decides how many bytes are written.
        /// </summary>
        protected abstract void CopyBytesImpl(long value, int bytes, byte[] buffer, int index);

        /// <summary>
        /// Gathers bytesToConvert bytes into a long; the typed readers narrow it unchecked, so for
        /// the bytes FF FE in big-endian order ToInt16 gives -2 and ToUInt16 gives 65534.
        /// </summary>
        protected abstract long FromBytes(byte[] buffer, int startIndex, int bytesToConvert);

        public short ToInt16(byte[] value, int startIndex)
        {
            return unchecked((short)FromBytes(value, startIndex, 2));
        }

        public ushort ToUInt16(byte[] value, int startIndex)
        {
            return unchecked((ushort)FromBytes(value, startIndex, 2));
        }

        public int ToInt32(byte[] value, int startIndex)
        {
            return unchecked((int)FromBytes(value, startIndex, 4));
        }

        public float ToSingle(byte[] value, int startIndex)
        {
            // Reinterprets the four bytes as the IEEE 754 bits of a float, not as a numeric value;
            // CopyBytes(float) below does the reverse, so a float round-trips bit for bit.
            return BitConverter.Int32BitsToSingle(ToInt32(value, startIndex));
        }

        public void CopyBytes(short value, byte[] buffer, int index)
        {
            CopyBytesImpl(value, 2, buffer, index);
        }

        public void CopyBytes(int value, byte[] buffer, int index)
        {
            CopyBytesImpl(value, 4, buffer, index);
        }

        public void CopyBytes(float value, byte[] buffer, int index)
        {
            CopyBytesImpl(BitConverter.SingleToInt32Bits(value), 4, buffer, index);
        }
    }
}
