/*
 * Builds rows with ConvertersTests.Record and passes them to two mappers: a user row with many
 * DBNull fields must make MapFields throw, and a message row with text date and time, an int
 * sequence and DBNull help must map.
 */
using System;
using Halcyon.Data;
using Halcyon.JobSupervisor.Services;
using Halcyon.Security.Mappers;
using Xunit;

namespace Backend.Tests.Data
{
    public class MappersTests
    {
        [Fact]
        public void AUserRowWithAMissingCreateDateIsAnErrorNotAHalfFilledUser()
        {
            var row = ConvertersTests.Record(Guid.NewGuid(), Guid.NewGuid(), "operator", "hash", "Ann", "Lee", (short)0, "ann@example.com", true, false,
                DBNull.Value, DBNull.Value, DBNull.Value, 3, DBNull.Value, 0, DBNull.Value, DBNull.Value, DBNull.Value);

            Assert.ThrowsAny<Exception>(() => new UserMapper().MapFields(row, FieldMappings.Select));
        }

        [Fact]
        public void AMessageRowWithNoHelpAndANumericSequenceMaps()
        {
            var message = new MessageMapper().MapFields(ConvertersTests.Record("20261214", "020000", 3, "HJS0001", "Group NIGHTLY started.", DBNull.Value), FieldMappings.Read);

            // The text date field and the text time field combine into a single DateTime.
            Assert.Equal(new DateTime(2026, 12, 14, 2, 0, 0), message.messageDate);
            Assert.Equal(3u, message.sequence);
            // A DBNull help field maps to an empty string, not null.
            Assert.Equal("", message.messageHelp);
        }
    }
}
