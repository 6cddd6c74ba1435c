// Stand-in for the maker's socket provider (Halcyon.Sockets.Provider): a named command parameter.
using System.Data;
using System.Data.Common;

namespace Halcyon.Sockets.Provider
{
    public class SocketParameter : DbParameter
    {
        public override DbType DbType { get; set; } = DbType.String;
        /// <summary>
        /// Only Value is sent, so output directions never receive a value in this stub.
        /// </summary>
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }
}
