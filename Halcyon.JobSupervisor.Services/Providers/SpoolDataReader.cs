/*
 * Exposes a spool server's reply as a DbDataReader in which every field is a string, and the typed
 * getters parse that string on demand. Connection.Execute fills records one batch at a time into a
 * buffer that is reused. Read walks that buffer with an index and fetches the next batch when the
 * index runs past its end. Field names are ordinals written as numbers, and NextResult reports no
 * further result set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Halcyon.Sockets.Provider;

namespace Halcyon.JobSupervisor.Services.Providers
{
    /// <summary>
    /// Reads a spool command's records one at a time. The first Read sends the command; when the
    /// buffered records run out and the server said it has more, the command is sent again with the
    /// parameters' current values. An error reply throws with the server's message.
    /// </summary>
    public class SpoolDataReader : DbDataReader
    {
        private readonly SocketConnection connection;
        private readonly string commandText;
        private readonly SocketParameterCollection parameters;
        /// <summary>
        /// Holds one batch only; it is cleared before each fetch, so earlier records are gone once
        /// the next batch arrives.
        /// </summary>
        private readonly List<string[]> records = new List<string[]>();
        private int next;
        /// <summary>
        /// Makes the first Read send even though more starts out false.
        /// </summary>
        private bool sent;
        /// <summary>
        /// Execute's return value: true means the server has records beyond this batch.
        /// </summary>
        private bool more;
        private bool closed;
        /// <summary>
        /// Null before the first Read and after Read returns false.
        /// </summary>
        private string[] current;

        public SpoolDataReader(DbConnection connection, string commandText, SocketParameterCollection parameters)
        {
            // Throws InvalidCastException unless the connection is a SocketConnection. Nothing is
            // sent until Read.
            this.connection = (SocketConnection)connection;
            this.commandText = commandText;
            this.parameters = parameters;
        }

        public override bool Read()
        {
            // With batches of two records and then one, Reads 1 and 2 use the first batch. Read 3
            // finds next 2 at or past a count of 2 with more true, so it fetches the second batch.
            // Read 4 finds next 1 at or past a count of 1 with more now false and leaves the loop.
            // An empty batch that still reports more loops and fetches again.
            while (next >= records.Count && (!sent || more))
            {
                records.Clear();
                next = 0;
                sent = true;
                more = connection.Execute(commandText, parameters, records);
            }

            // Only reached once the server has reported no more records, so the reader is
            // exhausted.
            if (next >= records.Count)
            {
                current = null;
                return false;
            }

            current = records[next++];
            return true;
        }

        public override int FieldCount { get { return current == null ? 0 : current.Length; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return 0; } }
        /// <summary>
        /// Reflects the buffered batch only, so it is false until the first Read has fetched.
        /// </summary>
        public override bool HasRows { get { return records.Count > 0; } }
        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return -1; } }

        /// <summary>
        /// These index current directly, so calling them before a successful Read throws
        /// NullReferenceException.
        /// </summary>
        public override string GetString(int ordinal) { return current[ordinal]; }
        public override object GetValue(int ordinal) { return current[ordinal]; }
        public override bool IsDBNull(int ordinal) { return current[ordinal] == null; }
        /// <summary>
        /// Y, 1 or true in any case give true; any other text, including null, gives false.
        /// </summary>
        public override bool GetBoolean(int ordinal) { var v = current[ordinal]; return v == "Y" || v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase); }
        public override byte GetByte(int ordinal) { return byte.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        /// <summary>
        /// Takes the first character; an empty field throws IndexOutOfRangeException.
        /// </summary>
        public override char GetChar(int ordinal) { return current[ordinal][0]; }
        /// <summary>
        /// Parsing uses the invariant culture, so text that culture cannot read throws
        /// FormatException.
        /// </summary>
        public override DateTime GetDateTime(int ordinal) { return DateTime.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override decimal GetDecimal(int ordinal) { return decimal.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override double GetDouble(int ordinal) { return double.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override float GetFloat(int ordinal) { return float.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override Guid GetGuid(int ordinal) { return new Guid(current[ordinal]); }
        public override short GetInt16(int ordinal) { return short.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override int GetInt32(int ordinal) { return int.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override long GetInt64(int ordinal) { return long.Parse(current[ordinal], CultureInfo.InvariantCulture); }
        public override Type GetFieldType(int ordinal) { return typeof(string); }
        public override string GetDataTypeName(int ordinal) { return "String"; }
        /// <summary>
        /// Names and ordinals are the same number: GetName(2) gives "2", and this["2"] reads field
        /// 2. A non-numeric name throws FormatException.
        /// </summary>
        public override string GetName(int ordinal) { return ordinal.ToString(CultureInfo.InvariantCulture); }
        public override int GetOrdinal(string name) { return int.Parse(name, CultureInfo.InvariantCulture); }

        public override int GetValues(object[] values)
        {
            // Copies at most the smaller of the two: an array of 3 against a record of 5 fields
            // copies 3 and returns 3.
            int count = Math.Min(values.Length, FieldCount);
            Array.Copy(current, values, count);
            return count;
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override bool NextResult() { return false; }
        /// <summary>
        /// Only sets the flag IsClosed reports; Read keeps working and the connection is not
        /// touched.
        /// </summary>
        public override void Close() { closed = true; }
    }
}
