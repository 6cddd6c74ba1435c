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
            // Only one parameter type is read, and it gives a Guid, or null when its length byte
            // is 0. Any other type throws NotSupportedException here, whereas SQL Server takes
            // stored-procedure parameters of many types.
            if (type != 0x24)
                throw new NotSupportedException(string.Format("Parameters of TDS type 0x{0:X2} are not served here.", type));
            Byte();
            int length = Byte();
            return length == 0 ? null : (object)new Guid(Bytes(length));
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
            // Only Guid, string, int and bool columns can be described, so a function that returns
            // any other column type fails here; SQL Server sends many more column types.
            if (type == typeof(Guid)) Bytes(0x24, 16);
            else if (type == typeof(string)) { Byte(0xE7); UShort(8000); Bytes(collation); }
            else if (type == typeof(int)) Bytes(0x26, 4);
            else if (type == typeof(bool)) Bytes(0x68, 1);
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
            else fixedBytes = BitConverter.GetBytes((int)value);
            Byte((byte)fixedBytes.Length);
            Bytes(fixedBytes);
        }
    }
}
