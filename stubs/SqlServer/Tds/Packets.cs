// Part of the stand-in for Microsoft SQL Server: TDS packets. A message is one or more packets (8-byte header: type,
// status, big-endian length, SPID, packet id, window); the last one has the EOM bit. Responses are split at the
// negotiated packet size.
using System;
using System.IO;
using System.Text;

namespace SqlServer.Tds
{
    static class PacketType
    {
        public const byte Batch = 1, Rpc = 3, Reply = 4, Attention = 6, BulkLoad = 7, TransactionManager = 14,
            Login7 = 16, PreLogin = 18;
    }

    /// <summary>One client message: its type, the status bits of its first packet and its payload.</summary>
    sealed class Message
    {
        public byte Type, Status;
        public byte[] Data;
        public bool ResetConnection => (Status & 0x18) != 0;   // RESETCONNECTION / RESETCONNECTIONSKIPTRAN
    }

    static class PacketReader
    {
        /// <summary>Reads one whole message; null when the client has closed the connection.</summary>
        public static Message Read(Stream s)
        {
            var header = new byte[8];
            var body = new MemoryStream();
            Message m = null;
            while (true)
            {
                if (!ReadExactly(s, header, 8)) return null;
                int length = (header[2] << 8) | header[3];
                if (length < 8) throw new InvalidDataException("bad TDS packet length");
                var payload = new byte[length - 8];
                if (!ReadExactly(s, payload, payload.Length)) return null;
                if (m == null) m = new Message { Type = header[0], Status = header[1] };
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            m.Data = (header[1] & 0x02) != 0 ? null : body.ToArray();   // IGNORE on the last packet: the client dropped it
            return m;
        }

        static bool ReadExactly(Stream s, byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int n = s.Read(buf, off, count - off);
                if (n <= 0) return false;
                off += n;
            }
            return true;
        }
    }

    /// <summary>Builds a response; full packets go out as the buffer fills, the last one with EOM on End().</summary>
    sealed class PacketWriter
    {
        readonly Stream net;
        readonly MemoryStream buf = new MemoryStream();
        public readonly BinaryWriter W;
        public int PacketSize = 4096;
        public ushort Spid;
        byte packetId;

        public PacketWriter(Stream net, ushort spid)
        {
            this.net = net; Spid = spid;
            W = new BinaryWriter(buf, Encoding.Unicode);
        }

        public long Position => buf.Length;
        public void Truncate(long position) { buf.SetLength(position); buf.Position = position; }

        /// <summary>Sends every full packet that the buffer holds (keeps at least one byte for the final packet).</summary>
        public void Flush()
        {
            int payload = PacketSize - 8, len = (int)buf.Length, off = 0;
            byte[] data = buf.GetBuffer();
            while (len - off > payload) { Send(data, off, payload, false); off += payload; }
            if (off == 0) return;
            Buffer.BlockCopy(data, off, data, 0, len - off);
            Truncate(len - off);
        }

        public void End()
        {
            Flush();
            Send(buf.GetBuffer(), 0, (int)buf.Length, true);
            Truncate(0);
            packetId = 0;
            net.Flush();
        }

        void Send(byte[] data, int off, int count, bool last)
        {
            var header = new byte[8];
            int length = count + 8;
            header[0] = PacketType.Reply;
            header[1] = (byte)(last ? 1 : 0);
            header[2] = (byte)(length >> 8); header[3] = (byte)length;
            header[4] = (byte)(Spid >> 8); header[5] = (byte)Spid;
            header[6] = ++packetId;
            net.Write(header, 0, 8);
            net.Write(data, off, count);
        }

        // Little helpers for the token stream.
        public void Byte(int v) => W.Write((byte)v);
        public void UShort(int v) => W.Write((ushort)v);
        public void Int(int v) => W.Write(v);
        public void Long(long v) => W.Write(v);
        public void Chars(string s) => W.Write(Encoding.Unicode.GetBytes(s ?? ""));
        public void BVarChar(string s) { s ??= ""; Byte(s.Length); Chars(s); }
        public void UsVarChar(string s) { s ??= ""; UShort(s.Length); Chars(s); }
        public void Bytes(byte[] b) => W.Write(b);
    }
}
