/*
 * Runs non-query and scalar SqlCommand calls and translates SQL Server errors into repository
 * exception types. The number of the first error decides the type: ForeignKeyException or
 * DuplicateRecordException. Any other SqlException, or one with no errors, is thrown again as the
 * same object, and exceptions that are not SqlException pass through.
 */
using System;
using System.Data.SqlClient;
using Halcyon.Data;
using Halcyon.Data.Repository;

namespace Halcyon.Sql.Repository
{
    public class SqlCommandWrapper : CommandWrapper<SqlCommand>
    {
        public override int ExecuteNonQuery(SqlCommand command)
        {
            try
            {
                return command.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                throw GetSqlException(ex);
            }
            catch
            {
                throw;
            }
        }

        public override object ExecuteScalar(SqlCommand command)
        {
            try
            {
                return command.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw GetSqlException(ex);
            }
            catch
            {
                throw;
            }
        }

        private Exception GetSqlException(SqlException error)
        {
            if (error.Errors.Count > 0)
            {
                // Only Errors[0] is checked; 547 is SQL Server's constraint-conflict error, while
                // 2601 and 2627 are duplicate keys on a unique index and a unique constraint.
                switch (error.Errors[0].Number)
                {
                    case 547:
                        return new ForeignKeyException("Foreign Key Violation", error);
                    case 2601:
                    case 2627:
                        return new DuplicateRecordException("Duplicate Record Violation", error);
                }
            }
            return error;
        }
    }
}
