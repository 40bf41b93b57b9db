// Stand-in for SQL Server, written from the library's callers (ValtaVik.Sql over System.Data.SqlClient):
// the TDS side. Packets, PRELOGIN (no encryption), LOGIN7 and the tokens of a result stream
// (LOGINACK, ENVCHANGE, COLMETADATA, ROW, ERROR, DONE) as TDS 7.4 clients read them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServer
{
    /// <summary>Column types that a result set can carry (the ones Sql.LoadQuery reads).</summary>
    public enum ColumnType { Int, BigInt, SmallInt, Bit, Decimal, Float, DateTime, Guid, NVarChar }

    /// <summary>A result set ready to send: names, types and rows of CLR values (DBNull for NULL).</summary>
    public class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<ColumnType> Types = new List<ColumnType>();
        public List<int> Scales = new List<int>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>One client connection: reads TDS messages and writes token streams.</summary>
    public class TdsConnection
    {
        public const byte PacketSqlBatch = 0x01, PacketRpc = 0x03, PacketReply = 0x04, PacketAttention = 0x06,
            PacketTransactionManager = 0x0E, PacketLogin7 = 0x10, PacketPrelogin = 0x12;
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneInTransaction = 0x04, DoneCount = 0x10, DoneAttention = 0x20;

        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General CI_AS
        private static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

        private readonly NetworkStream stream;
        private int packetSize = 4096;
        private MemoryStream output = new MemoryStream();

        public TdsConnection(NetworkStream stream)
        {
            this.stream = stream;
        }

        /// <summary>Reads one whole message (all packets up to end-of-message); null when the client has gone.</summary>
        public byte[] ReadMessage(out byte type)
        {
            type = 0;
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadExactly(header, 8)) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] payload = new byte[length - 8];
                if (!ReadExactly(payload, payload.Length)) return null;
                message.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        /// <summary>Sends what was written since the last flush as one reply message, split into packets.</summary>
        public void Flush()
        {
            byte[] data = output.ToArray();
            output = new MemoryStream();
            int max = packetSize - 8, offset = 0, id = 1;
            do
            {
                int n = Math.Min(max, data.Length - offset);
                bool last = offset + n >= data.Length;
                byte[] packet = new byte[n + 8];
                packet[0] = PacketReply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                // Bytes 4 and 5 of the header stay zero here, whereas SQL Server puts the
                // session's SPID there.
                packet[6] = (byte)(id++ & 0xFF);
                Buffer.BlockCopy(data, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < data.Length);
            stream.Flush();
        }

        /// <summary>PRELOGIN answer: version 11.0, encryption not supported, no instance, no MARS.</summary>
        public void WritePreloginResponse()
        {
            // option, offset, length; then 0xFF; then the data
            byte[][] data = {
                new byte[] { 11, 0, 0x08, 0x34, 0, 0 },   // VERSION
                new byte[] { 0x02 },                      // ENCRYPTION: ENCRYPT_NOT_SUP
                new byte[] { 0x00 },                      // INSTOPT
                new byte[0],                              // THREADID
                new byte[] { 0x00 } };                    // MARS
            // The answer always says encryption is not supported, so no TLS handshake follows. A
            // real SQL Server always has a certificate, self-signed if none is configured, and
            // answers with encryption off or on, never as unsupported.
            int offset = data.Length * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                output.WriteByte((byte)i);
                WriteUInt16BE(offset);
                WriteUInt16BE(data[i].Length);
                offset += data[i].Length;
            }
            output.WriteByte(0xFF);
            foreach (byte[] d in data) output.Write(d, 0, d.Length);
            Flush();
        }

        /// <summary>Reads what the LOGIN7 carries that the answer needs: packet size and database.</summary>
        public string ReadLogin(byte[] login)
        {
            // Only the packet size and the database are read. The user name and password are never
            // checked and the database need not exist, so every login succeeds, unlike SQL Server,
            // which refuses a bad login (error 18456) or an unknown database (error 4060).
            int size = BitConverter.ToInt32(login, 8);
            if (size >= 512 && size <= 32767) packetSize = size;
            int dbOffset = BitConverter.ToUInt16(login, 68), dbLength = BitConverter.ToUInt16(login, 70);
            string database = dbLength > 0 ? Encoding.Unicode.GetString(login, dbOffset, dbLength * 2) : "";
            // An empty database name always becomes "master" here, whereas SQL Server uses the
            // login's default database.
            return database == "" ? "master" : database;
        }

        /// <summary>LOGINACK, the environment changes the client keeps (database, collation, language, packet size), DONE.</summary>
        public void WriteLoginResponse(string database)
        {
            // LOGINACK
            byte[] name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
            output.WriteByte(0xAD);
            WriteUInt16(1 + 4 + 1 + name.Length + 4);
            output.WriteByte(1);                                      // interface: SQL
            output.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }, 0, 4); // TDS 7.4
            output.WriteByte((byte)(name.Length / 2));
            output.Write(name, 0, name.Length);
            output.Write(new byte[] { 11, 0, 0x08, 0x34 }, 0, 4);     // server version 11.0.2100
            WriteEnvChange(1, database, "master");
            // collation
            output.WriteByte(0xE3);
            WriteUInt16(1 + 1 + Collation.Length + 1);
            output.WriteByte(7);
            output.WriteByte((byte)Collation.Length);
            output.Write(Collation, 0, Collation.Length);
            output.WriteByte(0);
            // The language is always reported as us_english, whereas SQL Server reports the
            // login's own language.
            WriteEnvChange(2, "us_english", "");
            WriteEnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            WriteDone(0, 0, 0, false);
            Flush();
        }

        private void WriteEnvChange(byte type, string newValue, string oldValue)
        {
            output.WriteByte(0xE3);
            WriteUInt16(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
            output.WriteByte(type);
            WriteBVarChar(newValue);
            WriteBVarChar(oldValue);
        }

        public void WriteDone(ushort status, ushort command, long rowCount, bool inProc)
        {
            output.WriteByte(inProc ? (byte)0xFF : (byte)0xFD);
            WriteUInt16(status);
            WriteUInt16(command);
            output.Write(BitConverter.GetBytes(rowCount), 0, 8);
        }

        /// <summary>An ERROR token; the client raises it as SqlException (class 16).</summary>
        public void WriteError(int number, string message, int line)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("127.0.0.1");
            output.WriteByte(0xAA);
            WriteUInt16(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4);
            output.Write(BitConverter.GetBytes(number), 0, 4);
            output.WriteByte(1);   // state
            output.WriteByte(16);  // class
            WriteUInt16(text.Length / 2);
            output.Write(text, 0, text.Length);
            output.WriteByte((byte)(server.Length / 2));
            output.Write(server, 0, server.Length);
            output.WriteByte(0);   // procedure
            output.Write(BitConverter.GetBytes(line), 0, 4);
        }

        /// <summary>COLMETADATA and one ROW token per row.</summary>
        public void WriteResultSet(ResultSet rs)
        {
            int count = rs.Names.Count;
            bool[] plp = new bool[count];
            for (int c = 0; c < count; c++)
                if (rs.Types[c] == ColumnType.NVarChar)
                    foreach (object[] row in rs.Rows)
                        if (row[c] is string && ((string)row[c]).Length > 4000) plp[c] = true;

            output.WriteByte(0x81);
            WriteUInt16(count);
            for (int c = 0; c < count; c++)
            {
                output.Write(new byte[4], 0, 4);  // user type
                // Every column is declared nullable, every decimal column has precision 38, and a
                // text column is nvarchar(4000) or nvarchar(max) depending on the longest value
                // sent. SQL Server reports the declared nullability, precision and length of each
                // column instead.
                WriteUInt16(0x0001);              // nullable
                switch (rs.Types[c])
                {
                    case ColumnType.Int: output.WriteByte(0x26); output.WriteByte(4); break;
                    case ColumnType.BigInt: output.WriteByte(0x26); output.WriteByte(8); break;
                    case ColumnType.SmallInt: output.WriteByte(0x26); output.WriteByte(2); break;
                    case ColumnType.Bit: output.WriteByte(0x68); output.WriteByte(1); break;
                    case ColumnType.Float: output.WriteByte(0x6D); output.WriteByte(8); break;
                    case ColumnType.DateTime: output.WriteByte(0x6F); output.WriteByte(8); break;
                    case ColumnType.Guid: output.WriteByte(0x24); output.WriteByte(16); break;
                    case ColumnType.Decimal:
                        output.WriteByte(0x6A); output.WriteByte(17); output.WriteByte(38); output.WriteByte((byte)rs.Scales[c]);
                        break;
                    default:
                        output.WriteByte(0xE7); WriteUInt16(plp[c] ? 0xFFFF : 8000); output.Write(Collation, 0, Collation.Length);
                        break;
                }
                WriteBVarChar(rs.Names[c]);
            }

            foreach (object[] row in rs.Rows)
            {
                output.WriteByte(0xD1);
                for (int c = 0; c < count; c++) WriteValue(rs.Types[c], rs.Scales[c], plp[c], row[c]);
            }
        }

        private void WriteValue(ColumnType type, int scale, bool plp, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (type)
            {
                case ColumnType.NVarChar:
                    if (plp)
                    {
                        if (isNull) { output.Write(BitConverter.GetBytes(ulong.MaxValue), 0, 8); return; }
                        byte[] s = Encoding.Unicode.GetBytes((string)value);
                        output.Write(BitConverter.GetBytes((ulong)s.Length), 0, 8);
                        if (s.Length > 0)
                        {
                            output.Write(BitConverter.GetBytes(s.Length), 0, 4);
                            output.Write(s, 0, s.Length);
                        }
                        output.Write(new byte[4], 0, 4);
                        return;
                    }
                    if (isNull) { WriteUInt16(0xFFFF); return; }
                    byte[] t = Encoding.Unicode.GetBytes((string)value);
                    WriteUInt16(t.Length);
                    output.Write(t, 0, t.Length);
                    return;
            }
            if (isNull) { output.WriteByte(0); return; }
            switch (type)
            {
                case ColumnType.Int: output.WriteByte(4); output.Write(BitConverter.GetBytes((int)value), 0, 4); break;
                case ColumnType.BigInt: output.WriteByte(8); output.Write(BitConverter.GetBytes((long)value), 0, 8); break;
                case ColumnType.SmallInt: output.WriteByte(2); output.Write(BitConverter.GetBytes((short)value), 0, 2); break;
                case ColumnType.Bit: output.WriteByte(1); output.WriteByte((bool)value ? (byte)1 : (byte)0); break;
                case ColumnType.Float: output.WriteByte(8); output.Write(BitConverter.GetBytes((double)value), 0, 8); break;
                case ColumnType.Guid: output.WriteByte(16); output.Write(((Guid)value).ToByteArray(), 0, 16); break;
                case ColumnType.DateTime:
                    DateTime d = (DateTime)value;
                    int days = (int)(d.Date - SqlEpoch).TotalDays;
                    long ticks300 = (long)Math.Round((d - d.Date).Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks300 >= 300L * 86400) { days++; ticks300 = 0; }
                    output.WriteByte(8);
                    output.Write(BitConverter.GetBytes(days), 0, 4);
                    output.Write(BitConverter.GetBytes((uint)ticks300), 0, 4);
                    break;
                case ColumnType.Decimal:
                    decimal v = (decimal)value;
                    decimal mantissa = decimal.Truncate(Math.Round(Math.Abs(v), scale) * Pow10(scale));
                    int[] bits = decimal.GetBits(mantissa);
                    output.WriteByte(17);
                    output.WriteByte(v < 0 ? (byte)0 : (byte)1);
                    for (int i = 0; i < 3; i++) output.Write(BitConverter.GetBytes(bits[i]), 0, 4);
                    output.Write(new byte[4], 0, 4);
                    break;
            }
        }

        private static decimal Pow10(int n)
        {
            decimal r = 1m;
            for (int i = 0; i < n; i++) r *= 10m;
            return r;
        }

        private void WriteBVarChar(string s)
        {
            byte[] b = Encoding.Unicode.GetBytes(s);
            output.WriteByte((byte)(b.Length / 2));
            output.Write(b, 0, b.Length);
        }

        private void WriteUInt16(int v)
        {
            output.WriteByte((byte)(v & 0xFF));
            output.WriteByte((byte)((v >> 8) & 0xFF));
        }

        private void WriteUInt16BE(int v)
        {
            output.WriteByte((byte)((v >> 8) & 0xFF));
            output.WriteByte((byte)(v & 0xFF));
        }

        /// <summary>
        /// An RPC request (SqlCommand with parameters): the procedure's name ("sp_executesql" for
        /// proc id 10) and its parameters in order, as CLR values (null for NULL).
        /// </summary>
        public static string ReadRpc(byte[] m, List<KeyValuePair<string, object>> parameters)
        {
            int p = 0;
            if (m.Length >= 4 && BitConverter.ToInt32(m, 0) >= 4 && BitConverter.ToInt32(m, 0) < 1024) p = BitConverter.ToInt32(m, 0); // ALL_HEADERS
            int nameLength = BitConverter.ToUInt16(m, p);
            p += 2;
            string name = nameLength == 0xFFFF ? (BitConverter.ToUInt16(m, p) == 10 ? "sp_executesql" : "proc " + BitConverter.ToUInt16(m, p)) : Encoding.Unicode.GetString(m, p, nameLength * 2);
            p += (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2; // option flags
            while (p < m.Length)
            {
                string param = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
                p += 1 + m[p] * 2 + 1; // status flags
                byte type = m[p++];
                object value;
                if (type == 0xE7 || type == 0xA7 || type == 0xEF || type == 0xAF)
                {
                    int max = BitConverter.ToUInt16(m, p);
                    p += 7; // max length, collation
                    // Varchar data is always decoded with code page 1252 and the collation bytes
                    // are skipped, whereas SQL Server decodes by the collation that comes with the
                    // parameter.
                    Encoding encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(1252);
                    if (max == 0xFFFF)
                    {
                        bool isNull = BitConverter.ToUInt64(m, p) == ulong.MaxValue;
                        p += 8;
                        MemoryStream data = new MemoryStream();
                        for (int chunk; !isNull && (chunk = BitConverter.ToInt32(m, p)) > 0; p += chunk) data.Write(m, p += 4, chunk);
                        if (!isNull) p += 4;
                        value = isNull ? null : encoding.GetString(data.ToArray());
                    }
                    else
                    {
                        int length = BitConverter.ToUInt16(m, p);
                        value = length == 0xFFFF ? null : encoding.GetString(m, p + 2, length);
                        p += 2 + (length == 0xFFFF ? 0 : length);
                    }
                }
                else if (type == 0x26 || type == 0x68 || type == 0x6D || type == 0x6F || type == 0x24 || type == 0x6A || type == 0x6C)
                {
                    int scale = 0;
                    if (type == 0x6A || type == 0x6C) scale = m[p + 2];
                    p += type == 0x6A || type == 0x6C ? 3 : 1; // max length (precision, scale)
                    int length = m[p++];
                    if (length == 0) value = null;
                    else if (type == 0x68) value = m[p] != 0;
                    else if (type == 0x26) value = length == 1 ? m[p] : length == 2 ? BitConverter.ToInt16(m, p) : length == 4 ? BitConverter.ToInt32(m, p) : (object)BitConverter.ToInt64(m, p);
                    else if (type == 0x6D) value = length == 4 ? BitConverter.ToSingle(m, p) : BitConverter.ToDouble(m, p);
                    else if (type == 0x24) { byte[] g = new byte[16]; Array.Copy(m, p, g, 0, 16); value = new Guid(g); }
                    else if (type == 0x6F) value = length == 4 ? SqlEpoch.AddDays(BitConverter.ToUInt16(m, p)).AddMinutes(BitConverter.ToUInt16(m, p + 2))
                        : SqlEpoch.AddDays(BitConverter.ToInt32(m, p)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, p + 4) * 10 / 3.0));
                    else
                    {
                        decimal magnitude = 0;
                        for (int i = length - 1; i >= 1; i--) magnitude = magnitude * 256 + m[p + i];
                        value = (m[p] == 1 ? magnitude : -magnitude) / (decimal)Math.Pow(10, scale);
                    }
                    p += length;
                }
                else throw new NotSupportedException("RPC parameter type 0x" + type.ToString("X2") + " is not supported by this server.");
                parameters.Add(new KeyValuePair<string, object>(param, value));
            }
            return name;
        }

        /// <summary>The SQL text of a SQL batch message (after its ALL_HEADERS block).</summary>
        public static string BatchText(byte[] message)
        {
            int skip = 0;
            if (message.Length >= 4)
            {
                int total = BitConverter.ToInt32(message, 0);
                if (total >= 4 && total <= message.Length && total < 1024) skip = total; // ALL_HEADERS (TDS 7.2+)
            }
            return Encoding.Unicode.GetString(message, skip, message.Length - skip);
        }
    }
}
