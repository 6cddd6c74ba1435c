/*
 * Maps user rows to User entities and User entities to database parameters, with a FieldMappings
 * flags value choosing the id, the full profile and the paging columns. MapToEntity reads each
 * column by ordinal from UserFields cast to int, using the Nullable converter variants for columns
 * that may hold null. MapToParameters mirrors that choice: each optional string or date is sent as
 * DBNull when absent, so under the All flag every profile parameter is present. Gender travels as
 * a short in both directions, and paging values are read but never written.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Misc;
using Halcyon.Data.Utils;
using Halcyon.Data;
using Halcyon.Data.Mappers;
using Halcyon.Sql;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Mappers
{
    public class UserMapper : MapperBase<User, SqlParameter>
    {
        // object property mapping
        protected override void MapToEntity(IDataRecord record, User entity, FieldMappings fieldMappings)
        {
            // no need to remove this try-catch block
            try
            {
                // Identity alone fills just UserId, leaving every other property as it was on the
                // entity passed in.
                if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
                {
                    entity.UserId = Converters.GetGuid(record, (int)UserFields.UserId);
                }
                // A converter exception on a bad column reaches the caller through the catch
                // below, so no half-filled user is returned.
                if ((fieldMappings & FieldMappings.All) == FieldMappings.All)
                {
                    // UserName uses the plain string converter while Password, the names, Email
                    // and Preferences use the nullable one; CreateDate likewise uses the plain
                    // date converter while the other dates are DateTime? properties.
                    entity.ApplicationId = Converters.GetGuid(record, (int)UserFields.ApplicationId);
                    entity.UserName = Converters.GetString(record, (int)UserFields.UserName);
                    entity.Password = Converters.GetStringNullable(record, (int)UserFields.Password);
                    entity.FirstName = Converters.GetStringNullable(record, (int)UserFields.FirstName);
                    entity.LastName = Converters.GetStringNullable(record, (int)UserFields.LastName);
                    // The stored short is cast straight to Gender with no range check, so a value
                    // with no matching enum member still yields a Gender holding that number.
                    entity.Gender = (Gender)Converters.GetShort(record, (int)UserFields.Gender);
                    entity.Email = Converters.GetStringNullable(record, (int)UserFields.Email);
                    entity.IsApproved = Converters.GetBool(record, (int)UserFields.IsApproved);
                    // IsApproved and IsLockedOut are read as booleans and written back unchanged
                    // by MapToParameters.
                    entity.IsLockedOut = Converters.GetBool(record, (int)UserFields.IsLockedOut);
                    entity.CreateDate = Converters.GetDateTime(record, (int)UserFields.CreateDate);
                    // A null LastLoginDate or LastLockoutDate in the row leaves the property
                    // without a value, which MapToParameters turns back into DBNull.
                    entity.LastLoginDate = Converters.GetDateTimeNullable(record, (int)UserFields.LastLoginDate);
                    entity.LastLockoutDate = Converters.GetDateTimeNullable(record, (int)UserFields.LastLockoutDate);
                    // The attempt counts are plain ints, while each attempt window start may be
                    // null.
                    entity.FailedPasswordAttemptCount = Converters.GetInt(record, (int)UserFields.FailedPasswordAttemptCount);
                    entity.FailedPasswordAttemptWindowStart = Converters.GetDateTimeNullable(record, (int)UserFields.FailedPasswordAttemptWindowStart);
                    entity.FailedPasswordAnswerAttemptCount = Converters.GetInt(record, (int)UserFields.FailedPasswordAnswerAttemptCount);
                    entity.FailedPasswordAnswerAttemptWindowStart = Converters.GetDateTimeNullable(record, (int)UserFields.FailedPasswordAnswerAttemptWindowStart);
                    entity.PasswordExpiryDate = Converters.GetDateTimeNullable(record, (int)UserFields.PasswordExpiryDate);
                    entity.Preferences = Converters.GetStringNullable(record, (int)UserFields.Preferences);
                }

                // Only set Paging for result sets that carry RowCount and RowNumber at their
                // UserFields ordinals.
                if ((fieldMappings & FieldMappings.Paging) == FieldMappings.Paging)
                {
                    entity.RowCount = Converters.GetInt(record, (int)UserFields.RowCount);
                    entity.RowNumber = Converters.GetInt(record, (int)UserFields.RowNumber);
                }
            }
            catch { throw; }
        }

        // mapping entity to SqlParameters
        protected override List<DbParameter> MapToParameters(User entity, FieldMappings fieldMappings)
        {
            // The list is new per call and empty when neither Identity nor All is set.
            List<DbParameter> parameters = new List<DbParameter>();

            if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
            {
                // UserId is unwrapped through its Guid property; ApplicationId below is passed as
                // it is.
                parameters.Add(Converters.SetParameter(UserFields.UserId, entity.UserId.Guid));
            }
            if ((fieldMappings & FieldMappings.All) == FieldMappings.All)
            {
                parameters.Add(Converters.SetParameter(UserFields.ApplicationId, entity.ApplicationId));
                // UserName is always sent as it is; the optional strings that follow send DBNull
                // when null, but an empty string goes through unchanged, unlike the role
                // description.
                parameters.Add(Converters.SetParameter(UserFields.UserName, entity.UserName));

                // Password
                if (entity.Password != null)
                    parameters.Add(Converters.SetParameter(UserFields.Password, entity.Password));
                else
                    parameters.Add(Converters.SetParameter(UserFields.Password, DBNull.Value));

                // FirstName
                if (entity.FirstName != null)
                    parameters.Add(Converters.SetParameter(UserFields.FirstName, entity.FirstName));
                else
                    parameters.Add(Converters.SetParameter(UserFields.FirstName, DBNull.Value));

                // LastName
                if (entity.LastName != null)
                    parameters.Add(Converters.SetParameter(UserFields.LastName, entity.LastName));
                else
                    parameters.Add(Converters.SetParameter(UserFields.LastName, DBNull.Value));

                // Casting back to short stores the enum's numeric value, matching the GetShort
                // read in MapToEntity.
                parameters.Add(Converters.SetParameter(UserFields.Gender, (short)entity.Gender));

                // Email
                if (entity.Email != null)
                    parameters.Add(Converters.SetParameter(UserFields.Email, entity.Email));
                else
                    parameters.Add(Converters.SetParameter(UserFields.Email, DBNull.Value));

                parameters.Add(Converters.SetParameter(UserFields.IsApproved, entity.IsApproved));
                parameters.Add(Converters.SetParameter(UserFields.IsLockedOut, entity.IsLockedOut));
                // CreateDate is always sent; each nullable date after it sends DBNull when
                // HasValue is false and otherwise passes the DateTime? itself.
                parameters.Add(Converters.SetParameter(UserFields.CreateDate, entity.CreateDate));

                // LastLoginDate
                if (entity.LastLoginDate.HasValue)
                    parameters.Add(Converters.SetParameter(UserFields.LastLoginDate, entity.LastLoginDate));
                else
                    parameters.Add(Converters.SetParameter(UserFields.LastLoginDate, DBNull.Value));

                // LastLockoutDate
                if (entity.LastLockoutDate.HasValue)
                    parameters.Add(Converters.SetParameter(UserFields.LastLockoutDate, entity.LastLockoutDate));
                else
                    parameters.Add(Converters.SetParameter(UserFields.LastLockoutDate, DBNull.Value));

                // Counts are sent as they stand; nothing here bounds or resets them.
                parameters.Add(Converters.SetParameter(UserFields.FailedPasswordAttemptCount, entity.FailedPasswordAttemptCount));

                // FailedPasswordAttemptWindowStart
                if (entity.FailedPasswordAttemptWindowStart.HasValue)
                    parameters.Add(Converters.SetParameter(UserFields.FailedPasswordAttemptWindowStart, entity.FailedPasswordAttemptWindowStart));
                else
                    parameters.Add(Converters.SetParameter(UserFields.FailedPasswordAttemptWindowStart, DBNull.Value));

                parameters.Add(Converters.SetParameter(UserFields.FailedPasswordAnswerAttemptCount, entity.FailedPasswordAnswerAttemptCount));

                // FailedPasswordAnswerAttemptWindowStart
                if (entity.FailedPasswordAnswerAttemptWindowStart.HasValue)
                    parameters.Add(Converters.SetParameter(UserFields.FailedPasswordAnswerAttemptWindowStart, entity.FailedPasswordAnswerAttemptWindowStart));
                else
                    parameters.Add(Converters.SetParameter(UserFields.FailedPasswordAnswerAttemptWindowStart, DBNull.Value));

                // PasswordExpiryDate
                if (entity.PasswordExpiryDate.HasValue)
                    parameters.Add(Converters.SetParameter(UserFields.PasswordExpiryDate, entity.PasswordExpiryDate));
                else
                    parameters.Add(Converters.SetParameter(UserFields.PasswordExpiryDate, DBNull.Value));

                // Preferences
                if (entity.Preferences != null)
                    parameters.Add(Converters.SetParameter(UserFields.Preferences, entity.Preferences));
                else
                    parameters.Add(Converters.SetParameter(UserFields.Preferences, DBNull.Value));
            }

            // Under All the list holds one parameter per profile field in the order added,
            // preceded by UserId when Identity is also set.
            return parameters;
        }
    }
}
