using System.Collections.Generic;
using System.Text;

namespace info.soldavo.anqing.mj
{
    /// <summary>
    /// One frame's fields, written in order before sending and read in order after arrival.
    /// On the wire: 2-byte little-endian length of what follows, cmd, scmd, fields (numbers
    /// little-endian, fixed-length strings UTF-8 padded with zero bytes).
    /// </summary>
    public class MessageDate
    {
        public byte MessageCmd;
        public byte MessageSCmd;
        private List<byte> date = new List<byte>();
        private int pos = 0;

        public MessageDate()
        {
        }

        // 收到的帧：cmd, scmd, 字段（不含长度）
        public MessageDate(byte[] body)
        {
            MessageCmd = body[0];
            MessageSCmd = body[1];
            for (int i = 2; i < body.Length; i++)
                date.Add(body[i]);
        }

        public void WriteDate(byte val)
        {
            date.Add(val);
        }

        public void WriteDate(int val)
        {
            for (int i = 0; i < 4; i++)
                date.Add((byte)(val >> (8 * i)));
        }

        public byte ReadByte()
        {
            return date[pos++];
        }

        public int ReadInt32()
        {
            return (int)ReadLE(4);
        }

        public long ReadInt64()
        {
            return ReadLE(8);
        }

        // 定长字符串，尾部补零
        public string ReadString(int len, Encoding encoding)
        {
            byte[] buf = new byte[len];
            ReadDate(ref buf);
            int n = System.Array.IndexOf(buf, (byte)0);
            return encoding.GetString(buf, 0, n < 0 ? len : n);
        }

        // 读满整个数组
        public void ReadDate(ref byte[] buf)
        {
            date.CopyTo(pos, buf, 0, buf.Length);
            pos += buf.Length;
        }

        // 整帧：长度、cmd、scmd、字段
        public byte[] ToFrame()
        {
            int len = date.Count + 2;
            List<byte> frame = new List<byte> { (byte)len, (byte)(len >> 8), MessageCmd, MessageSCmd };
            frame.AddRange(date);
            return frame.ToArray();
        }

        private long ReadLE(int n)
        {
            long val = 0;
            for (int i = 0; i < n; i++)
                val |= (long)date[pos++] << (8 * i);
            return val;
        }
    }
}
