// Stands in for the Pervasive PSQL ADO.NET provider (Pervasive.Data.SqlClient). The PSQL
// database engine is a separate server program that this build has no client for: every
// connection fails to open, saying so.
using System;
using System.Data;
using System.Data.Common;

namespace Pervasive.Data.SqlClient
{
    public sealed class PsqlFactory : DbProviderFactory
    {
        public static readonly PsqlFactory Instance = new PsqlFactory();

        private PsqlFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new PsqlConnection();
        }
    }

    public sealed class PsqlConnection : DbConnection
    {
        private const string NoClient =
            "Cannot open a Pervasive PSQL connection: this build does not include the Pervasive PSQL ADO.NET provider. Use an ODBC or another database provider.";

        public override string ConnectionString { get; set; } = "";

        public override string Database { get { return ""; } }

        public override string DataSource { get { return ""; } }

        public override string ServerVersion { get { throw new InvalidOperationException("The connection is not open."); } }

        public override ConnectionState State { get { return ConnectionState.Closed; } }

        public override void Open()
        {
            // Unlike the real provider, which connects to a PSQL server, Open always throws here.
            throw new InvalidOperationException(NoClient);
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new InvalidOperationException(NoClient);
        }
    }
}
