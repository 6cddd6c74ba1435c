/*
 * Reads typed values out of IDataRecord columns by ordinal, builds input SqlParameters named after
 * enum members, and turns strings into CLR values chosen by DbType. Most reader types come in up
 * to four shapes: a direct read that lets the record's exceptions through, a read that swallows
 * any exception and returns a caller default, a nullable read that maps DBNull to null, and a
 * nullable read that does both. Guid, byte array and key reads have no default-taking form.
 * ConvertFromDbType returns null for empty input; otherwise, for numeric types, a non-null current
 * value takes the place of the parsed string.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Halcyon.Data.Utils
{
    /// <summary>
    /// Stateless helpers: every method works only on its arguments, so they can be called from
    /// anywhere without setup.
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Adds no null or type handling: any exception the record raises for this ordinal reaches
        /// the caller unchanged.
        /// </summary>
        public static bool GetBool(IDataRecord record, int field)
        {
            return record.GetBoolean(field);
        }

        /// <summary>
        /// The bare catch turns every failure into defaultValue, so a NULL field, a column of
        /// another type and a bad ordinal look the same to the caller; e.g. if reading ordinal 9 of
        /// a five-column record throws, defaultValue comes back.
        /// </summary>
        public static bool GetBool(IDataRecord record, int field, bool defaultValue)
        {
            try
            {
                return record.GetBoolean(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// IsDBNull is checked before the read, so a SQL NULL gives null instead of reaching
        /// GetBoolean; any other failure still propagates.
        /// </summary>
        public static bool? GetBoolNullable(IDataRecord record, int field)
        {
            bool? result = null;

            if (!record.IsDBNull(field))
                result = record.GetBoolean(field);

            return result;
        }

        /// <summary>
        /// A NULL field yields null, not defaultValue; the default is returned only when IsDBNull
        /// or GetBoolean throws, such as for a wrong column type or a bad ordinal, and every
        /// nullable overload that takes a default below follows the same pattern.
        /// </summary>
        public static bool? GetBoolNullable(IDataRecord record, int field, bool defaultValue)
        {
            try
            {
                bool? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetBoolean(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static byte GetByte(IDataRecord record, int field)
        {
            return record.GetByte(field);
        }

        public static byte GetByte(IDataRecord record, int field, byte defaultValue)
        {
            try
            {
                return record.GetByte(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// GetValue's result is cast directly to byte[], so the field must hold a binary value; any
        /// other object, DBNull.Value included, makes the cast throw InvalidCastException.
        /// </summary>
        public static byte[] GetByteArray(IDataRecord record, int field)
        {
            return (byte[])record.GetValue(field);
        }

        public static char GetChar(IDataRecord record, int field)
        {
            return record.GetChar(field);
        }

        public static char GetChar(IDataRecord record, int field, char defaultValue)
        {
            try
            {
                return record.GetChar(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static char? GetCharNullable(IDataRecord record, int field)
        {
            char? result = null;

            if (!record.IsDBNull(field))
                result = record.GetChar(field);

            return result;
        }

        public static char? GetCharNullable(IDataRecord record, int field, char defaultValue)
        {
            try
            {
                char? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetChar(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static DateTime GetDateTime(IDataRecord record, int field)
        {
            return record.GetDateTime(field);
        }

        /// <summary>
        /// A returned defaultValue cannot be told apart from a stored value equal to it; e.g.
        /// passing DateTime.MinValue as the default hides whether the read failed.
        /// </summary>
        public static DateTime GetDateTime(IDataRecord record, int field, DateTime defaultValue)
        {
            try
            {
                return record.GetDateTime(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static DateTime? GetDateTimeNullable(IDataRecord record, int field)
        {
            DateTime? result = null;

            if (!record.IsDBNull(field))
                result = record.GetDateTime(field);

            return result;
        }

        public static DateTime? GetDateTimeNullable(IDataRecord record, int field, DateTime defaultValue)
        {
            try
            {
                DateTime? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetDateTime(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static double GetDouble(IDataRecord record, int field)
        {
            return record.GetDouble(field);
        }

        public static double GetDouble(IDataRecord record, int field, double defaultValue)
        {
            try
            {
                return record.GetDouble(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static double? GetDoubleNullable(IDataRecord record, int field)
        {
            double? result = null;

            if (!record.IsDBNull(field))
                result = record.GetDouble(field);

            return result;
        }

        public static double? GetDoubleNullable(IDataRecord record, int field, double defaultValue)
        {
            try
            {
                double? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetDouble(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Guid reads come only in the direct and nullable forms; no overload takes a default.
        /// </summary>
        public static Guid GetGuid(IDataRecord record, int field)
        {
            return record.GetGuid(field);
        }

        public static Guid? GetGuidNullable(IDataRecord record, int field)
        {
            Guid? result = null;

            if (!record.IsDBNull(field))
                result = record.GetGuid(field);

            return result;
        }

        public static short GetShort(IDataRecord record, int field)
        {
            return record.GetInt16(field);
        }

        public static short GetShort(IDataRecord record, int field, short defaultValue)
        {
            try
            {
                return record.GetInt16(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static short? GetShortNullable(IDataRecord record, int field)
        {
            short? result = null;

            if (!record.IsDBNull(field))
                result = record.GetInt16(field);

            return result;
        }

        public static short? GetShortNullable(IDataRecord record, int field, short defaultValue)
        {
            try
            {
                short? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetInt16(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static int GetInt(IDataRecord record, int field)
        {
            return record.GetInt32(field);
        }

        public static int GetInt(IDataRecord record, int field, int defaultValue)
        {
            try
            {
                return record.GetInt32(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static int? GetIntNullable(IDataRecord record, int field)
        {
            int? result = null;

            if (!record.IsDBNull(field))
                result = record.GetInt32(field);

            return result;
        }

        public static int? GetIntNullable(IDataRecord record, int field, int defaultValue)
        {
            try
            {
                int? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetInt32(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads the key exactly as GetInt does, so the key column has to be a 32-bit integer; any
        /// exception from the read reaches the caller.
        /// </summary>
        public static int GetKey(IDataRecord record, int field)
        {
            return record.GetInt32(field);
        }

        public static long GetLong(IDataRecord record, int field)
        {
            return record.GetInt64(field);
        }

        public static long GetLong(IDataRecord record, int field, long defaultValue)
        {
            try
            {
                return record.GetInt64(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static long? GetLongNullable(IDataRecord record, int field)
        {
            long? result = null;

            if (!record.IsDBNull(field))
                result = record.GetInt64(field);

            return result;
        }

        public static long? GetLongNullable(IDataRecord record, int field, long defaultValue)
        {
            try
            {
                long? result = null;

                if (!record.IsDBNull(field))
                    result = record.GetInt64(field);

                return result;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static string GetString(IDataRecord record, int field)
        {
            return record.GetString(field);
        }

        public static string GetString(IDataRecord record, int field, string defaultValue)
        {
            try
            {
                return record.GetString(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// String is a reference type, so the nullable form needs no Nullable wrapper and maps
        /// DBNull to null with one conditional expression.
        /// </summary>
        public static string GetStringNullable(IDataRecord record, int field)
        {
            return record.IsDBNull(field) ? null : record.GetString(field);
        }

        public static string GetStringNullable(IDataRecord record, int field, string defaultValue)
        {
            try
            {
                return record.IsDBNull(field) ? null : record.GetString(field);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static SqlParameter SetParameter(Enum field, object value)
        {
            return new SqlParameter("@" + field.ToString(), value) { Direction = ParameterDirection.Input };
        }

        /// <summary>
        /// Passes null as current, so the string itself is always what gets converted.
        /// </summary>
        public static object ConvertFromDbType(DbType dbType, string value)
        {
            return ConvertFromDbType(dbType, value, null);
        }

        /// <summary>
        /// For the numeric cases a non-null current is converted instead and value is not parsed,
        /// so value then only acts as a presence check; the string, boolean and date cases always
        /// use value. E.g. (Int32, "7", 42) returns 42, while (Int32, "7", null) returns 7.
        /// </summary>
        public static object ConvertFromDbType(DbType dbType, string value, object current)
        {
            // Null or empty input returns null before current is looked at, so (Int32, "", 42)
            // gives null, not 42; whitespace such as " " is not empty and goes on to parsing.
            if (string.IsNullOrEmpty(value))
                return null;

            // Parse failures are not caught here: a non-numeric string raises FormatException, and
            // an out-of-range one such as "70000" for Int16 raises OverflowException.
            switch (dbType)
            {
                // Text types hand back the input unchanged; StringFixedLength is not listed, so it
                // reaches the default branch, which also returns the string as is.
                case DbType.AnsiString:
                case DbType.String:
                case DbType.AnsiStringFixedLength:
                    return Convert.ToString(value);
  
                // Convert.ToBoolean accepts only "True" or "False" in any letter case, so "1" or
                // "yes" throws FormatException.
                case DbType.Boolean:
                    return Convert.ToBoolean(value);
  
                // The date is parsed with the current culture, so the same text can give different
                // dates on differently configured machines; current is ignored for dates.
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                    return Convert.ToDateTime(value);
  
                // current goes through Convert.ToDecimal, so it may be any IConvertible, such as
                // an int or a numeric string, and is converted even when value would not parse.
                case DbType.Decimal:
                    return current != null ? Convert.ToDecimal(current) : Convert.ToDecimal(value);
  
                // String parsing here is culture-sensitive, so "1.5" is read as one and a half
                // only under a culture whose decimal separator is a dot.
                case DbType.Double:
                    return current != null ? Convert.ToDouble(current) : Convert.ToDouble(value);

                case DbType.Int16:
                    // Adding default(int) widens the result, so both branches return a boxed int
                    // rather than a short; e.g. "12" becomes int 12.
                    return current != null ? Convert.ToInt16(current) : default(int) + Convert.ToInt16(value);
  
                case DbType.Int32:
                    return current != null ? Convert.ToInt32(current) : Convert.ToInt32(value);
  
                case DbType.Int64:
                    return current != null ? Convert.ToInt64(current) : Convert.ToInt64(value);

                case DbType.UInt16:
                    // As with Int16, both branches return a boxed int rather than a ushort.
                    return current != null ? Convert.ToUInt16(current) : default(int) + Convert.ToUInt16(value);

                // UInt32 and UInt64 keep their unsigned result types, unlike UInt16, and a
                // negative string such as "-1" throws OverflowException.
                case DbType.UInt32:
                    return current != null ? Convert.ToUInt32(current) : Convert.ToUInt32(value);
  
                case DbType.UInt64:
                    return current != null ? Convert.ToUInt64(current) : Convert.ToUInt64(value);

                case DbType.Single:
                    return current != null ? Convert.ToSingle(current) : Convert.ToSingle(value);

                // Any other DbType, such as Guid, Byte or Binary, skips conversion and returns the
                // original string, so callers receive a string rather than the column's CLR type.
                default:
                    return value;
            }
        }
    }
}
