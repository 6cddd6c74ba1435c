using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Halcyon.Data;
using Halcyon.Data.Helpers;
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Security.Entities;
using Halcyon.Security.Infrastructure;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Mappers;
using Halcyon.Sql.Repository;

namespace Halcyon.Security.Repository
{
    /// <summary>
    /// Provides access to User data.
    /// </summary>
    public class UserRepository : SecurityRepositoryBase<User>, IUserRepository
    {
        public UserRepository() { }
        public UserRepository(int connectionTimeout) : base(connectionTimeout) { }
        public UserRepository(UsersConnectionString connectionString, int connectionTimeout) : base(connectionString, connectionTimeout) { }

        /// <summary>
        /// Returns the mapper used for this repository.
        /// </summary>
        protected override IDataMapper<User, SqlParameter> GetMapper()
        {
            return new UserMapper();
        }
        
        /// <summary>
        /// Returns the Delete Stored Procedure name.
        /// </summary>
        protected override string GetDelete() { return "spDeleteUser"; }

        /// <summary>
        /// Returns the Insert Stored Procedure name.
        /// </summary>
        protected override string GetInsert() { return "spInsertUser"; }

        /// <summary>
        /// Returns the Select Stored Procedure name.
        /// </summary>
        protected override string GetSelect() { return "spSelectUser"; }

        /// <summary>
        /// Returns the SelectAll Stored Procedure name.
        /// </summary>
        protected override string GetSelectAll() { return "spSelectUsers"; }

        /// <summary>
        /// Returns the Update Stored Procedure name.
        /// </summary>
        protected override string GetUpdate() { return "spUpdateUser"; }

        /// <summary>
        /// Approves the specified users.
        /// </summary>
        /// <param name="userIds">An array of user ids to approve.</param>
        /// <param name="isApproved">Whether to approve or unapprove.</param>
        public int Approve(ShortGuid[] userIds, bool isApproved)
        {
            try
            {
                using(var comm = new SqlStoredProcCommand("spApproveUser", Connection))
                {
                    // The ids go to the procedure as one comma-separated string of full Guids, so
                    // an empty array sends an empty string and a null array throws before the
                    // command runs.
                    comm.AddParameter("UserIds", string.Join(",", userIds.Select(u => u.Guid)));
                    comm.AddParameter("IsApproved", isApproved);
                    // Returns the row count reported by the procedure, which may differ from the
                    // number of ids passed if some do not match.
                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // Every failure, including a null array or a lost connection, surfaces as
                // DataException with the original as the inner exception.
                throw new DataException("Error Approving User", e);
            }
        }
        
        
        /// <summary>
        /// Deletes the entities matching the specified id's.
        /// </summary>
        /// <param name="userIds">Array of user unique identifiers.</param>
        public int Delete(ShortGuid[] userIds)
        {
            // Uses the bulk procedure rather than GetDelete, passing the ids in the same
            // comma-separated Guid form as Approve.
            return DeleteEntity("spDeleteUsers", ParamHelper.GetParams(
                new SqlParameter("UserIds", string.Join(",", userIds.Select(u => u.Guid)))
            ));
        }


        /// <summary>
        /// Inserts the specified User and roles.
        /// </summary>
        /// <param name="entity">Entity to Insert.</param>
        /// <param name="roles">Comma-Separated list of Role ids to which the User should be associated.</param>
        public ShortGuid InsertFull(User entity, string roles)
        {
            try
            {
                using (var comm = new SqlStoredProcCommand("spInsertUserFull", Connection))
                {
                    // Only the fields the mapper marks for Insert are sent; the roles parameter is
                    // added separately below.
                    comm.Parameters.AddRange(Mapper.MapFields(entity, FieldMappings.Insert).ToArray());

                    // An empty or null roles string becomes DBNull so the procedure receives no
                    // roles rather than an empty list.
                    if (!string.IsNullOrEmpty(roles))
                        comm.AddParameter("Roles", string.Join(",", roles.Split(',').Select(u => new ShortGuid(u).Guid.ToString())));
                    else
                        comm.AddParameter("Roles", DBNull.Value);

                    // The procedure's scalar result is read as the new user's Guid; a null or
                    // non-Guid result throws and is wrapped as DataException.
                    return new ShortGuid(new Guid(comm.ExecuteScalar().ToString()));
                }
            }
            catch (Exception e)
            {
                // FullName is read inside the catch, so a null entity causes a
                // NullReferenceException here instead of the DataException.
                throw new DataException(string.Format("Error Adding User '{0}'", entity.FullName), e);
            }
        }


        /// <summary>
        /// Returns all Users for the specified Application.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        public IEnumerable<User> SelectAll(Guid applicationId)
        {
            return SelectEntities(GetSelectAll(), FieldMappings.Select, ParamHelper.GetParams(
                new SqlParameter("ApplicationId", applicationId)
            ));
        }


        /// <summary>
        /// Returns a subset of Users for the specified Application and pages them.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="pageIndex">Page index to return.</param>
        /// <param name="pageSize">Size of the page to return.</param>
        public IEnumerable<User> SelectPaged(Guid applicationId, int pageIndex, int pageSize)
        {
            // Uses the Paged field mapping, which differs from Select and matches the RowCount and
            // RowNumber columns the paged result carries.
            return SelectEntities("spSelectUsersPaged", FieldMappings.Paged, ParamHelper.GetParams(
                new SqlParameter("ApplicationId", applicationId),
                new SqlParameter("PageIndex", pageIndex),
                new SqlParameter("PageSize", pageSize)
            ));
        }


        /// <summary>
        /// Returns the matching User.
        /// </summary>
        /// <param name="userId">User unique identifier.</param>
        public User Select(ShortGuid userId)
        {
            return SelectEntity(GetSelect(), FieldMappings.Select, ParamHelper.GetParams(
                new SqlParameter("UserId", userId.Guid)
            ));
        }


        /// <summary>
        /// Returns the matching User.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="userName">Name of the User.</param>
        public User SelectByName(Guid applicationId, string userName)
        {
            // The string cast picks the overload taking ShortGuid through a conversion from null,
            // so the lookup ignores no user.
            return SelectByName(applicationId, userName, (string)null);
        }

        /// <summary>
        /// Returns the matching User.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="userName">Name of the User.</param>
        /// <param name="ignoreId">Id of User to ignore.</param>
        public User SelectByName(Guid applicationId, string userName, ShortGuid ignoreId)
        {
            // IgnoreId lets a caller check whether a name is taken by a user other than the one
            // being edited.
            return SelectEntity("spSelectUserByName", FieldMappings.Select, ParamHelper.GetParams(
                new SqlParameter("ApplicationId", applicationId),
                new SqlParameter("UserName", userName),
                new SqlParameter("IgnoreId", ignoreId.Guid)
            ));
        }


        /// <summary>
        /// Returns the matching User.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="email">Email of the User.</param>
        public User SelectByEmail(Guid applicationId, string email)
        {
            // As with SelectByName, a null id means no user is excluded.
            return SelectByEmail(applicationId, email, (string)null);
        }


        /// <summary>
        /// Returns the matching User.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="email">Email of the User.</param>
        /// <param name="ignoreId">Id of User to ignore.</param>
        public User SelectByEmail(Guid applicationId, string email, ShortGuid ignoreId)
        {
            // Used the same way as SelectByName to test e-mail uniqueness while excluding one
            // user.
            return SelectEntity("spSelectUserByEmail", FieldMappings.Select, ParamHelper.GetParams(
                new SqlParameter("ApplicationId", applicationId),
                new SqlParameter("Email", email),
                new SqlParameter("IgnoreId", ignoreId.Guid)
            ));
        }
       

        /// <summary>
        /// Sets the last login date time for the specified user.
        /// </summary>
        /// <param name="userId">User unique identifier.</param>
        /// <param name="lastLogin">Datetime of the last login.</param>
        public int SetLastLogin(ShortGuid userId, DateTime lastLogin)
        {
            try
            {
                using(var comm = new SqlStoredProcCommand("spSetLastLogin", Connection))
                {
                    comm.AddParameter("UserId", userId.Guid);
                    comm.AddParameter("LastLogin", lastLogin);
                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw new DataException(string.Format("Error Setting Last Login Date/Time For '{0}'", userId), e);
            }
        }


        /// <summary>
        /// Updates the entity with the specified roles.
        /// </summary>
        /// <param name="entity">Entity to Update.</param>
        /// <param name="roles">Comma-Separated list of Role ids to which the User should be associated.</param>
        public int UpdateFull(User entity, string roles)
        {
            try
            {
                using (var comm = new SqlStoredProcCommand("spUpdateUserFull", Connection))
                {
                    // Parameters are set by hand instead of through the mapper, so a new User
                    // field must be added here and to the procedure together.
                    comm.AddParameter("ApplicationId", entity.ApplicationId);
                    comm.AddParameter("UserId", entity.UserId.Guid);
                    comm.AddParameter("UserName", entity.UserName);
                    // Gender goes in as the enum here, while Update casts it to short.
                    comm.AddParameter("Gender", entity.Gender);
                    comm.AddParameter("Email", entity.Email);
                    comm.AddParameter("FirstName", entity.FirstName);
                    comm.AddParameter("LastName", entity.LastName);
                    comm.AddParameter("IsApproved", entity.IsApproved);

                    // Same role handling as InsertFull: empty means DBNull, otherwise ShortGuids
                    // become full Guid strings.
                    if (!string.IsNullOrEmpty(roles))
                        comm.AddParameter("Roles", string.Join(",", roles.Split(',').Select(u => new ShortGuid(u).Guid.ToString())));
                    else
                        comm.AddParameter("Roles", DBNull.Value);

                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw new DataException(string.Format("Error Updating User '{0}'", entity.FullName), e);
            }
        }

        /// <summary>
        /// Updates the users password.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="userId">User unique identifier.</param>
        /// <param name="password">New Password hash.</param>
        public int UpdatePassword(Guid applicationId, ShortGuid userId, string password)
        {
            try
            {
                using (var comm = new SqlStoredProcCommand("spUpdateUserPassword", Connection))
                {
                    comm.AddParameter("ApplicationId", applicationId);
                    comm.AddParameter("UserId", userId.Guid);
                    comm.AddParameter("Password", password);
                    // The procedure must return an int scalar; a null or other type causes a cast
                    // failure that is wrapped as DataException.
                    return (int)comm.ExecuteScalar();
                }
            }
            catch (Exception e)
            {
                throw new DataException("Error Updating Password", e);
            }
        }

        /// <summary>
        /// Updates the users preferences.
        /// </summary>
        /// <param name="applicationId">Application unique identifier.</param>
        /// <param name="userId">User unique identifier.</param>
        /// <param name="preferences">New string of preferences.</param>
        public int UpdatePreferences(Guid applicationId, ShortGuid userId, string preferences)
        {
            try
            {
                using (var comm = new SqlStoredProcCommand("spUpdateUserPreferences", Connection))
                {
                    comm.AddParameter("ApplicationId", applicationId);
                    comm.AddParameter("UserId", userId.Guid);
                    comm.AddParameter("Preferences", preferences);
                    // Same rule as UpdatePassword: the scalar result must be an int.
                    return (int)comm.ExecuteScalar();
                }
            }
            catch (Exception e)
            {
                throw new DataException("Error Updating Preferences", e);
            }
        }

        /// <summary>
        /// Updates the specified User.
        /// </summary>
        /// <param name="user">User to update.</param>
        public override int Update(User user)
        {
            try
            {
                using (SqlStoredProcCommand comm = new SqlStoredProcCommand(GetUpdate(), Connection))
                {
                    comm.AddParameter("ApplicationId", user.ApplicationId);
                    comm.AddParameter("UserId", user.UserId.Guid);
                    comm.AddParameter("UserName", user.UserName);
                    comm.AddParameter("Gender", (short)user.Gender);
                    comm.AddParameter("Email", user.Email);
                    
                    // Only FirstName is turned into DBNull when null; the other string fields are
                    // passed as they are.
                    if (user.FirstName != null)
                        comm.AddParameter("FirstName", user.FirstName);
                    else
                        comm.AddParameter("FirstName", DBNull.Value);
                    
                    comm.AddParameter("LastName", user.LastName);
                    comm.AddParameter("IsApproved", user.IsApproved);
                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                // Uses UserName in the message, unlike UpdateFull which uses FullName.
                throw new DataException(string.Format("Error Updating User '{0}'", user.UserName), e);
            }
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
