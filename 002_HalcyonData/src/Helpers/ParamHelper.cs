using System.Collections.Generic;
using System.Data.Common;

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
    }
}
