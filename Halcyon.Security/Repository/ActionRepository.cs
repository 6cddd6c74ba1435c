/*
 * Reads action records through SQL Server stored procedures, for any TAction type derived from
 * Action. The overrides give the base repository one procedure name per operation and an
 * ActionMapper that turns rows into TAction objects. The two public queries add lists filtered by
 * application, and by application plus user.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

using Halcyon.Security.Entities;
using Halcyon.Security.Infrastructure;
using Halcyon.Security.Interfaces;
using Halcyon.Security.Mappers;

using Halcyon.Data;
using Halcyon.Data.Interfaces;
using Halcyon.Data.Helpers;

using Halcyon.Misc;

namespace Halcyon.Security.Repository
{
    /// <summary>
    /// Results are typed as TAction throughout, so a type derived from Action can reuse this
    /// repository and its mapper without casts.
    /// </summary>
    public class ActionRepository<TAction> : 
        SecurityRepositoryBase<TAction>, 
        IActionRepository<TAction> where TAction : Entities.Action, new()
    {
        /// <summary>
        /// Unlike the other repositories here, even the parameterless constructor builds its own
        /// UsersConnectionString, and it passes a timeout of -1.
        /// </summary>
        public ActionRepository() : base(new UsersConnectionString(), -1) { }

        public ActionRepository(Int32 connectionTimeout) : base(new UsersConnectionString(), connectionTimeout) { }

        public ActionRepository(UsersConnectionString connectionString, Int32 connectionTimeout) : base(connectionString, connectionTimeout) { }

        protected override IDataMapper<TAction, SqlParameter> GetMapper() { return new ActionMapper<TAction>(); }

        protected override String GetDelete() { return "spDeleteAction"; }

        protected override String GetInsert() { return "spInsertAction"; }

        protected override String GetSelect() { return "spSelectAction"; }

        protected override String GetSelectAll() { return "spSelectActions"; }

        protected override String GetUpdate() { return "spUpdateAction"; }

        public IEnumerable<TAction> SelectAll(Guid applicationId)
        {
            return SelectEntities(GetSelectAll(), FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(new SqlParameter(ActionMapper<TAction>.APPLICATION_ID, applicationId)));
        }

        /// <summary>
        /// The user id arrives as a ShortGuid and is bound as its Guid value under the literal name
        /// UserId, which has to match the procedure's parameter name.
        /// </summary>
        public IEnumerable<TAction> SelectByUserId(Guid applicationId, ShortGuid userId)
        {
            return SelectEntities("spSelectActionsByUserId", FieldMappings.DateStringsOnly,
                ParamHelper.GetParams(
                new SqlParameter(ActionMapper<TAction>.APPLICATION_ID, applicationId),
                new SqlParameter("UserId", userId.Guid)));
        }

        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
        }
    }
}
