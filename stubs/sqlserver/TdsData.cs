// A stand-in for SQL Server: reading and writing the TDS 7.4 data types that System.Data.SqlClient
// sends for the library and that the answers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>A TYPE_INFO as the client sent it.</summary>
    public class TypeInfo
    {
        public byte Type;
        public int MaxLength;
        public byte[] Collation;
        public List<TypeInfo> Columns;

        public bool IsPlp { get { return MaxLength == 0xFFFF || Type == Tds.Xml; } }
    }

    public static class Tds
    {
        public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimeN = 0x6F, Guid = 0x24,
            NVarChar = 0xE7, NChar = 0xEF, VarChar = 0xA7, Char = 0xAF, VarBinary = 0xA5, Binary = 0xAD,
            Xml = 0xF1, Table = 0xF3;

        /// <summary>
        /// A single fixed collation serves every string column, the collation change and any
        /// TYPE_INFO written without its own. SQL Server instead sends the collation of each column
        /// or database.
        /// </summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        private const ulong PlpNull = 0xFFFFFFFFFFFFFFFF;

        public static DateTime ReadDateTime(int days, uint ticks)
        {
            return BaseDate.AddDays(days).AddMilliseconds((int)(ticks / 0.3 + 0.5));
        }

        public static void WriteDateTime(BinaryWriter w, DateTime value)
        {
            int days = (value.Date - BaseDate).Days;
            int ticks = (int)Math.Round(value.TimeOfDay.TotalMilliseconds * 0.3);
            w.Write(days);
            w.Write(ticks);
        }
    }

    /// <summary>Reads a request's payload.</summary>
    public class TdsReader
    {
        private readonly BinaryReader r;

        public TdsReader(byte[] payload)
        {
            r = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
        }

        public bool AtEnd { get { return r.BaseStream.Position >= r.BaseStream.Length; } }
        public byte ReadByte() { return r.ReadByte(); }
        public ushort ReadUInt16() { return r.ReadUInt16(); }
        public uint ReadUInt32() { return r.ReadUInt32(); }
        public void Skip(long count) { r.BaseStream.Position += count; }
        public long Position { get { return r.BaseStream.Position; } }

        public string ReadUnicode(int chars) { return Encoding.Unicode.GetString(r.ReadBytes(chars * 2)); }
        public string ReadBVarChar() { return ReadUnicode(r.ReadByte()); }
        public string ReadRest() { return Encoding.Unicode.GetString(r.ReadBytes((int)(r.BaseStream.Length - Position))); }

        public TypeInfo ReadTypeInfo()
        {
            var t = new TypeInfo { Type = r.ReadByte() };
            switch (t.Type)
            {
                case Tds.IntN: case Tds.BitN: case Tds.FltN: case Tds.DateTimeN: case Tds.Guid:
                    t.MaxLength = r.ReadByte();
                    break;
                case Tds.NVarChar: case Tds.NChar: case Tds.VarChar: case Tds.Char:
                    t.MaxLength = r.ReadUInt16();
                    t.Collation = r.ReadBytes(5);
                    break;
                case Tds.VarBinary: case Tds.Binary:
                    t.MaxLength = r.ReadUInt16();
                    break;
                case Tds.Xml:
                    // A schema named for an xml parameter is read and dropped, so the value is not
                    // checked against it as SQL Server would check it.
                    if (r.ReadByte() != 0)
                    {
                        ReadBVarChar();
                        ReadBVarChar();
                        ReadUnicode(r.ReadUInt16());
                    }
                    break;
                case Tds.Table:
                    ReadBVarChar();
                    ReadBVarChar();
                    ReadBVarChar();
                    t.Columns = new List<TypeInfo>();
                    ushort count = r.ReadUInt16();
                    for (int i = 0; count != 0xFFFF && i < count; i++)
                    {
                        r.ReadUInt32();
                        r.ReadUInt16();
                        t.Columns.Add(ReadTypeInfo());
                        ReadBVarChar();
                    }
                    // Optional ordering tokens, then TVP_END_TOKEN.
                    byte token;
                    while ((token = r.ReadByte()) != 0)
                    {
                        ushort n = r.ReadUInt16();
                        Skip(token == 0x10 ? n * 3 : n * 2);
                    }
                    break;
                default:
                    // Any type outside the listed set throws here, so parameters such as decimal,
                    // money, date or datetime2 fail, while SQL Server accepts them.
                    throw new NotSupportedException(string.Format("TDS type 0x{0:X2} is not supported by the stand-in", t.Type));
            }
            return t;
        }

        /// <summary>A value as a .NET value: null for NULL, a list of rows for a table.</summary>
        public object ReadValue(TypeInfo t)
        {
            switch (t.Type)
            {
                case Tds.IntN:
                    switch (r.ReadByte())
                    {
                        case 0: return null;
                        case 1: return (int)r.ReadByte();
                        case 2: return (int)r.ReadInt16();
                        case 4: return r.ReadInt32();
                        default: return r.ReadInt64();
                    }
                case Tds.BitN:
                    return r.ReadByte() == 0 ? null : (object)(r.ReadByte() != 0);
                case Tds.FltN:
                    switch (r.ReadByte())
                    {
                        case 0: return null;
                        case 4: return (double)r.ReadSingle();
                        default: return r.ReadDouble();
                    }
                case Tds.DateTimeN:
                    switch (r.ReadByte())
                    {
                        case 0: return null;
                        case 4: return Tds.ReadDateTime(r.ReadUInt16(), 0).AddMinutes(r.ReadUInt16());
                        default: return Tds.ReadDateTime(r.ReadInt32(), r.ReadUInt32());
                    }
                case Tds.Guid:
                    return r.ReadByte() == 0 ? null : (object)new Guid(r.ReadBytes(16));
                case Tds.Table:
                    var rows = new List<object[]>();
                    while (r.ReadByte() == 0x01)
                    {
                        var row = new object[t.Columns.Count];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = ReadValue(t.Columns[i]);
                        rows.Add(row);
                    }
                    return rows;
            }

            byte[] bytes = t.IsPlp ? ReadPlp() : ReadShortBytes();
            if (bytes == null)
                return null;
            switch (t.Type)
            {
                case Tds.VarBinary: case Tds.Binary:
                    return bytes;
                case Tds.VarChar: case Tds.Char:
                    return Encoding.Latin1.GetString(bytes);
                default:
                    return Encoding.Unicode.GetString(bytes).TrimStart('\uFEFF');
            }
        }

        private byte[] ReadShortBytes()
        {
            ushort length = r.ReadUInt16();
            return length == 0xFFFF ? null : r.ReadBytes(length);
        }

        private byte[] ReadPlp()
        {
            ulong total = r.ReadUInt64();
            if (total == 0xFFFFFFFFFFFFFFFF)
                return null;
            var data = new MemoryStream();
            uint chunk;
            while ((chunk = r.ReadUInt32()) != 0)
                data.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
            return data.ToArray();
        }
    }

    /// <summary>Builds an answer's tokens.</summary>
    public class TdsWriter
    {
        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter w;

        public TdsWriter()
        {
            w = new BinaryWriter(stream, Encoding.Unicode);
        }

        public byte[] ToArray() { return stream.ToArray(); }

        public void BVarChar(string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>A token with a 2-byte length: the body is written by the action.</summary>
        public void Sized(byte token, Action<BinaryWriter> body)
        {
            var inner = new MemoryStream();
            body(new BinaryWriter(inner, Encoding.Unicode));
            w.Write(token);
            w.Write((ushort)inner.Length);
            w.Write(inner.ToArray());
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Sized(0xE3, b =>
            {
                b.Write(type);
                b.Write((byte)newValue.Length);
                b.Write(Encoding.Unicode.GetBytes(newValue));
                b.Write((byte)oldValue.Length);
                b.Write(Encoding.Unicode.GetBytes(oldValue));
            });
        }

        public void CollationChange()
        {
            Sized(0xE3, b =>
            {
                b.Write((byte)7);
                b.Write((byte)Tds.Collation.Length);
                b.Write(Tds.Collation);
                b.Write((byte)0);
            });
        }

        public void LoginAck()
        {
            const string program = "SQL Server stand-in";
            Sized(0xAD, b =>
            {
                b.Write((byte)1);
                b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                b.Write((byte)program.Length);
                b.Write(Encoding.Unicode.GetBytes(program));
                b.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            });
        }

        public void Done(byte token, ushort status, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0xC1);
            w.Write(rows);
        }

        public void ReturnStatus(int status)
        {
            w.Write((byte)0x79);
            w.Write(status);
        }

        public void Error(string message, string procedure)
        {
            Sized(0xAA, b =>
            {
                b.Write(50000);
                b.Write((byte)1);
                b.Write((byte)16);
                b.Write((ushort)message.Length);
                b.Write(Encoding.Unicode.GetBytes(message));
                b.Write((byte)0);
                b.Write((byte)procedure.Length);
                b.Write(Encoding.Unicode.GetBytes(procedure));
                b.Write(1);
            });
        }

        public void ResultSet(ResultSet result)
        {
            w.Write((byte)0x81);
            w.Write((ushort)result.Names.Count);
            for (int i = 0; i < result.Names.Count; i++)
            {
                w.Write(0u);
                w.Write((ushort)0x0001);
                TypeInfoOf(result.Types[i]);
                string name = result.Names[i];
                BVarChar(name.Length > 128 ? name.Substring(0, 128) : name);
            }
            foreach (object[] row in result.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                    Value(Describe(result.Types[i]), row[i]);
            }
        }

        /// <summary>An OUTPUT parameter's value, in the type the client gave it.</summary>
        public void ReturnValue(int ordinal, CallParameter p)
        {
            w.Write((byte)0xAC);
            w.Write((ushort)ordinal);
            BVarChar(p.Name.Trim());
            w.Write((byte)0x01);
            w.Write(0u);
            w.Write((ushort)0x0001);
            // xml and table parameters come back as nvarchar(max) here, whereas SQL Server returns
            // an xml OUTPUT parameter as xml.
            TypeInfo t = p.Type.Type == Tds.Table || p.Type.Type == Tds.Xml ? Describe(ColumnType.NVarChar) : p.Type;
            WriteTypeInfo(t);
            Value(t, p.Value);
        }

        private static TypeInfo Describe(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.Int: return new TypeInfo { Type = Tds.IntN, MaxLength = 4 };
                case ColumnType.SmallInt: return new TypeInfo { Type = Tds.IntN, MaxLength = 2 };
                case ColumnType.BigInt: return new TypeInfo { Type = Tds.IntN, MaxLength = 8 };
                case ColumnType.Bit: return new TypeInfo { Type = Tds.BitN, MaxLength = 1 };
                case ColumnType.Float: return new TypeInfo { Type = Tds.FltN, MaxLength = 8 };
                case ColumnType.DateTime: return new TypeInfo { Type = Tds.DateTimeN, MaxLength = 8 };
                // Result columns of any other kind are described as nvarchar(max), so their values
                // reach the client as text. SQL Server describes each column by its own type.
                default: return new TypeInfo { Type = Tds.NVarChar, MaxLength = 0xFFFF, Collation = Tds.Collation };
            }
        }

        private void TypeInfoOf(ColumnType type)
        {
            WriteTypeInfo(Describe(type));
        }

        private void WriteTypeInfo(TypeInfo t)
        {
            w.Write(t.Type);
            switch (t.Type)
            {
                case Tds.IntN: case Tds.BitN: case Tds.FltN: case Tds.DateTimeN: case Tds.Guid:
                    w.Write((byte)t.MaxLength);
                    break;
                case Tds.VarBinary: case Tds.Binary:
                    w.Write((ushort)t.MaxLength);
                    break;
                default:
                    w.Write((ushort)t.MaxLength);
                    w.Write(t.Collation ?? Tds.Collation);
                    break;
            }
        }

        private void Value(TypeInfo t, object value)
        {
            bool isNull = value == null || value == DBNull.Value;
            switch (t.Type)
            {
                case Tds.IntN:
                    w.Write((byte)(isNull ? 0 : t.MaxLength));
                    if (isNull) return;
                    long n = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    if (t.MaxLength == 1) w.Write((byte)n);
                    else if (t.MaxLength == 2) w.Write((short)n);
                    else if (t.MaxLength == 4) w.Write((int)n);
                    else w.Write(n);
                    return;
                case Tds.BitN:
                    w.Write((byte)(isNull ? 0 : 1));
                    if (!isNull) w.Write((byte)(Convert.ToBoolean(value is string ? (object)(value.ToString() != "0") : value) ? 1 : 0));
                    return;
                case Tds.FltN:
                    w.Write((byte)(isNull ? 0 : t.MaxLength));
                    if (isNull) return;
                    if (t.MaxLength == 4) w.Write(Convert.ToSingle(value, CultureInfo.InvariantCulture));
                    else w.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    return;
                case Tds.DateTimeN:
                    DateTime date = default(DateTime);
                    isNull = isNull || !DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                    w.Write((byte)(isNull ? 0 : 8));
                    if (!isNull) Tds.WriteDateTime(w, date);
                    return;
                case Tds.Guid:
                    w.Write((byte)(isNull ? 0 : 16));
                    if (!isNull) w.Write(Guid.Parse(value.ToString()).ToByteArray());
                    return;
            }

            byte[] bytes = isNull ? null
                : value is byte[] ? (byte[])value
                : t.Type == Tds.VarChar || t.Type == Tds.Char ? Encoding.Latin1.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture))
                : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (t.IsPlp)
            {
                w.Write(bytes == null ? 0xFFFFFFFFFFFFFFFF : (ulong)bytes.Length);
                if (bytes == null) return;
                if (bytes.Length > 0)
                {
                    w.Write((uint)bytes.Length);
                    w.Write(bytes);
                }
                w.Write(0u);
            }
            else
            {
                w.Write(bytes == null ? (ushort)0xFFFF : (ushort)bytes.Length);
                if (bytes != null) w.Write(bytes);
            }
        }
    }
}
