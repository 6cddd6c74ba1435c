// Stand-in for SQL Server: reading RPC parameters from, and writing tokens into, TDS messages.
// Little-endian throughout, as TDS has it for data.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServer
{
    public class TdsReader
    {
        private readonly byte[] data;
        private int position;

        public TdsReader(byte[] data) { this.data = data; }

        public bool AtEnd { get { return position >= data.Length; } }
        public byte Peek() { return data[position]; }
        public byte Byte() { return data[position++]; }
        public void Skip(int count) { position += count; }
        public ushort UShort() { var v = BitConverter.ToUInt16(data, position); position += 2; return v; }
        public uint UInt() { var v = BitConverter.ToUInt32(data, position); position += 4; return v; }
        public byte[] Bytes(int count) { var v = new byte[count]; Array.Copy(data, position, v, 0, count); position += count; return v; }
        public string Chars(int count) { return Encoding.Unicode.GetString(Bytes(count * 2)); }

        /// <summary>
        /// A parameter's TYPE_INFO and value, as the .NET value it holds (null for NULL).
        /// </summary>
        public object Value()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    Byte();
                    int length = Byte();
                    if (length == 0)
                        return null;
                    var bytes = Bytes(length);
                    switch (type)
                    {
                        case 0x24: return new Guid(bytes);
                        case 0x68: return bytes[0] != 0;
                        case 0x6D: return length == 4 ? (double)BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
                        case 0x6F: return length == 4
                            ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(bytes, 0)).AddMinutes(BitConverter.ToUInt16(bytes, 2))
                            : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(bytes, 0)).AddMilliseconds(BitConverter.ToUInt32(bytes, 4) * 10 / 3.0);
                        default: return length == 1 ? bytes[0] : length == 2 ? BitConverter.ToInt16(bytes, 0) : length == 4 ? BitConverter.ToInt32(bytes, 0) : (object)BitConverter.ToInt64(bytes, 0);
                    }
                }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                {
                    int max = UShort();
                    Skip(5);
                    var bytes = max == 0xFFFF ? Plp() : Counted();
                    if (bytes == null)
                        return null;
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.GetEncoding(1252).GetString(bytes);
                }
                case 0x2A:
                {
                    int scale = Byte();
                    int length = Byte();
                    if (length == 0)
                        return null;
                    var bytes = Bytes(length);
                    long units = 0;
                    for (int i = length - 4; i >= 0; i--)
                        units = units << 8 | bytes[i];
                    int days = bytes[length - 3] | bytes[length - 2] << 8 | bytes[length - 1] << 16;
                    return new DateTime(1, 1, 1).AddDays(days).AddTicks(units * (long)Math.Pow(10, 7 - scale));
                }
                default:
                    throw new NotSupportedException(string.Format("Parameters of TDS type 0x{0:X2} are not served here.", type));
            }
        }

        private byte[] Counted()
        {
            int length = UShort();
            return length == 0xFFFF ? null : Bytes(length);
        }

        private byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(Bytes(8), 0);
            if (total == ulong.MaxValue)
                return null;
            var bytes = new List<byte>();
            for (uint chunk = UInt(); chunk > 0; chunk = UInt())
                bytes.AddRange(Bytes((int)chunk));
            return bytes.ToArray();
        }
    }

    public class TdsWriter
    {
        private readonly List<byte> data = new List<byte>();

        public int Length { get { return data.Count; } }
        public byte[] ToArray() { return data.ToArray(); }
        public void Byte(byte value) { data.Add(value); }
        public void Bytes(params byte[] values) { data.AddRange(values); }
        public void UShort(int value) { data.AddRange(BitConverter.GetBytes((ushort)value)); }
        public void UInt(uint value) { data.AddRange(BitConverter.GetBytes(value)); }
        public void Long(long value) { data.AddRange(BitConverter.GetBytes(value)); }

        public void BVarChar(string value)
        {
            Byte((byte)value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            var change = new TdsWriter();
            change.Byte(type);
            change.BVarChar(newValue);
            change.BVarChar(oldValue);
            Byte(0xE3);
            UShort(change.Length);
            Bytes(change.ToArray());
        }

        public void EnvChangeBytes(byte type, byte[] newValue)
        {
            Byte(0xE3);
            UShort(newValue.Length + 3);
            Byte(type);
            Byte((byte)newValue.Length);
            Bytes(newValue);
            Byte(0);
        }

        /// <summary>
        /// The column type a .NET value of the type is sent as.
        /// </summary>
        public void TypeInfo(Type type, byte[] collation)
        {
            if (type == typeof(Guid)) Bytes(0x24, 16);
            else if (type == typeof(string)) { Byte(0xE7); UShort(8000); Bytes(collation); }
            else if (type == typeof(int)) Bytes(0x26, 4);
            else if (type == typeof(short)) Bytes(0x26, 2);
            else if (type == typeof(long)) Bytes(0x26, 8);
            else if (type == typeof(bool)) Bytes(0x68, 1);
            else if (type == typeof(double)) Bytes(0x6D, 8);
            else if (type == typeof(float)) Bytes(0x6D, 4);
            else if (type == typeof(DateTime)) Bytes(0x6F, 8);
            else throw new NotSupportedException(string.Format("Columns of type {0} are not served here.", type.Name));
        }

        public void Value(Type type, object value)
        {
            if (type == typeof(string))
            {
                if (value == null) { UShort(0xFFFF); return; }
                var bytes = Encoding.Unicode.GetBytes((string)value);
                if (bytes.Length > 8000)
                    throw new NotSupportedException("Text over 4000 characters is not served here.");
                UShort(bytes.Length);
                Bytes(bytes);
                return;
            }
            if (value == null) { Byte(0); return; }
            byte[] fixedBytes;
            if (value is Guid) fixedBytes = ((Guid)value).ToByteArray();
            else if (value is bool) fixedBytes = new[] { (byte)((bool)value ? 1 : 0) };
            else if (value is DateTime)
            {
                var time = (DateTime)value;
                var days = (int)(time.Date - new DateTime(1900, 1, 1)).TotalDays;
                var ticks = (uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3);
                fixedBytes = new byte[8];
                BitConverter.GetBytes(days).CopyTo(fixedBytes, 0);
                BitConverter.GetBytes(ticks).CopyTo(fixedBytes, 4);
            }
            else if (value is int) fixedBytes = BitConverter.GetBytes((int)value);
            else if (value is short) fixedBytes = BitConverter.GetBytes((short)value);
            else if (value is long) fixedBytes = BitConverter.GetBytes((long)value);
            else if (value is double) fixedBytes = BitConverter.GetBytes((double)value);
            else fixedBytes = BitConverter.GetBytes((float)value);
            Byte((byte)fixedBytes.Length);
            Bytes(fixedBytes);
        }
    }
}
