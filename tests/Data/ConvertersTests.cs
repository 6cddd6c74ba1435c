/*
 * Checks Converters' readers against a one-row DataTable reader: a supplied default stands in for
 * DBNull and for a value of the wrong type, the nullable readers give null for DBNull, and reading
 * a text column as int with no default throws InvalidCastException.
 */
using System;
using System.Data;
using Halcyon.Data.Utils;
using Xunit;

namespace Backend.Tests.Data
{
    public class ConvertersTests
    {
        internal static IDataRecord Record(params object[] values)
        {
            var table = new DataTable();
            foreach (var value in values)
                table.Columns.Add("c" + table.Columns.Count, value == DBNull.Value ? typeof(string) : value.GetType());
            table.Rows.Add(values);
            var reader = table.CreateDataReader();
            reader.Read();
            return reader;
        }

        [Fact]
        public void DefaultsCoverFailuresButNullableReadersGiveNullForDbNull()
        {
            var record = Record(DBNull.Value, "text", 5);

            Assert.Equal("none", Converters.GetString(record, 0, "none"));
            Assert.Null(Converters.GetStringNullable(record, 0, "none"));
            Assert.Equal("text", Converters.GetString(record, 1));
            Assert.Equal(-1, Converters.GetInt(record, 1, -1));
            Assert.Null(Converters.GetIntNullable(record, 0, -1));
            Assert.Throws<InvalidCastException>(() => Converters.GetInt(record, 1));
        }
    }
}
