using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Misc;

namespace Halcyon.Data.Helpers
{
    public static class ParamHelper
    {
        /// <summary>
        /// Collects the parameters, in order, into the list the repositories take.
        /// </summary>
        public static List<DbParameter> GetParams(params DbParameter[] parameters)
        {
            return new List<DbParameter>(parameters);
        }

        /// <summary>
        /// A parameter holding the id's Guid, or DBNull when there is no id.
        /// </summary>
        public static DbParameter GetNullableParameter(string name, ShortGuid? value)
        {
            return new SqlParameter(name, value.HasValue ? (object)value.Value.Guid : DBNull.Value);
        }
    }
}
