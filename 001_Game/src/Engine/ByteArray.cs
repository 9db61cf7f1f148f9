/*
 * A pooled packet buffer in network byte order. An outgoing packet starts with Reset, which keeps
 * two bytes for the length; ProtoBase.write adds the module and message ids and the fields;
 * WriteIndex adds the packet index and fills in the length (the byte count after the length field).
 * An incoming packet is copied whole, length field included, by CreateFromSocketBuff and read
 * from Postion. Strings are a 2-byte byte count followed by UTF-8 bytes.
 */
using System;
using System.Text;

namespace Engine
{
    public class ByteArray : ILockedPoolElement
    {
        public const int HEAD_SIZE = 2;

        private static readonly BigEndianBitConverter s_kConverter = new BigEndianBitConverter();

        private byte[] m_kBuff = new byte[1024];
        private int m_iLength = 0;
        private int m_iPostion = 0;

        public byte[] Buff
        {
            get { return m_kBuff; }
        }

        public int Length
        {
            get { return m_iLength; }
        }

        public int Postion
        {
            get { return m_iPostion; }
            set { m_iPostion = value; }
        }

        public void Reset()
        {
            m_iLength = HEAD_SIZE;
            m_iPostion = HEAD_SIZE;
        }

        /// <summary>
        /// Takes a whole packet from the socket buffer: the length field and the size bytes after
        /// it. False when the length does not fit.
        /// </summary>
        public bool CreateFromSocketBuff(byte[] buf, short size)
        {
            int total = size + HEAD_SIZE;
            if (size < 0 || total > buf.Length)
                return false;
            Ensure(total);
            Array.Copy(buf, 0, m_kBuff, 0, total);
            m_iLength = total;
            m_iPostion = 0;
            return true;
        }

        /// <summary>Appends the packet index and writes the length at the front.</summary>
        public void WriteIndex(int index)
        {
            WriteShort((short)index);
            s_kConverter.CopyBytes((short)(m_iLength - HEAD_SIZE), m_kBuff, 0);
        }

        public sbyte ReadByte()
        {
            Check(1);
            return unchecked((sbyte)m_kBuff[m_iPostion++]);
        }

        public byte ReadUByte()
        {
            Check(1);
            return m_kBuff[m_iPostion++];
        }

        public short ReadShort()
        {
            Check(2);
            short v = s_kConverter.ToInt16(m_kBuff, m_iPostion);
            m_iPostion += 2;
            return v;
        }

        public ushort ReadUShort()
        {
            Check(2);
            ushort v = s_kConverter.ToUInt16(m_kBuff, m_iPostion);
            m_iPostion += 2;
            return v;
        }

        public int ReadInt()
        {
            Check(4);
            int v = s_kConverter.ToInt32(m_kBuff, m_iPostion);
            m_iPostion += 4;
            return v;
        }

        public float ReadFloat()
        {
            Check(4);
            float v = s_kConverter.ToSingle(m_kBuff, m_iPostion);
            m_iPostion += 4;
            return v;
        }

        public string ReadString()
        {
            int len = ReadUShort();
            Check(len);
            string v = Encoding.UTF8.GetString(m_kBuff, m_iPostion, len);
            m_iPostion += len;
            return v;
        }

        public void WriteByte(sbyte value)
        {
            Ensure(m_iPostion + 1);
            m_kBuff[m_iPostion++] = unchecked((byte)value);
            Grow();
        }

        public void WriteUByte(byte value)
        {
            Ensure(m_iPostion + 1);
            m_kBuff[m_iPostion++] = value;
            Grow();
        }

        public void WriteShort(short value)
        {
            Ensure(m_iPostion + 2);
            s_kConverter.CopyBytes(value, m_kBuff, m_iPostion);
            m_iPostion += 2;
            Grow();
        }

        public void WriteInt(int value)
        {
            Ensure(m_iPostion + 4);
            s_kConverter.CopyBytes(value, m_kBuff, m_iPostion);
            m_iPostion += 4;
            Grow();
        }

        public void WriteFloat(float value)
        {
            Ensure(m_iPostion + 4);
            s_kConverter.CopyBytes(value, m_kBuff, m_iPostion);
            m_iPostion += 4;
            Grow();
        }

        public void WriteString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            WriteShort((short)bytes.Length);
            Ensure(m_iPostion + bytes.Length);
            Array.Copy(bytes, 0, m_kBuff, m_iPostion, bytes.Length);
            m_iPostion += bytes.Length;
            Grow();
        }

        private void Check(int count)
        {
            if (m_iPostion + count > m_iLength)
                throw new IndexOutOfRangeException("ByteArray: read of " + count + " bytes at " + m_iPostion + " past length " + m_iLength);
        }

        private void Ensure(int size)
        {
            if (size > m_kBuff.Length)
                Array.Resize(ref m_kBuff, Math.Max(size, m_kBuff.Length * 2));
        }

        private void Grow()
        {
            if (m_iPostion > m_iLength)
                m_iLength = m_iPostion;
        }
    }
}
