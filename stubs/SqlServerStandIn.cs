// Stand-in for SQL Server, which does not run here. EF6's own SqlProviderServices writes the T-SQL;
// this provider rewrites the few T-SQL forms the site uses into PostgreSQL and runs them through Npgsql.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Npgsql;

namespace EventUfinal.Stubs
{
    public class StandInConfiguration : DbConfiguration
    {
        public StandInConfiguration()
        {
            SetProviderFactory(StandInFactory.Name, StandInFactory.Instance);
            SetProviderServices(StandInFactory.Name, new StandInServices());
        }
    }

    public class StandInFactory : DbProviderFactory
    {
        public const string Name = "EventUfinal.StandIn";
        public static readonly StandInFactory Instance = new StandInFactory();
        public override DbConnection CreateConnection() => new StandInConnection();
    }

    class StandInServices : DbProviderServices
    {
        /// <summary>
        /// Always reports 2008 whatever server is connected, while SqlProviderServices asks the SQL
        /// Server connection for its version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "2008";
        protected override DbProviderManifest GetDbProviderManifest(string token) =>
            SqlProviderServices.Instance.GetProviderManifest(token);
        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest manifest, DbCommandTree tree) =>
            new Definition { Inner = SqlProviderServices.Instance.CreateCommandDefinition(manifest, tree) };

        class Definition : DbCommandDefinition
        {
            public DbCommandDefinition Inner;
            public override DbCommand CreateCommand()
            {
                var sql = Inner.CreateCommand();
                var command = new StandInCommand { CommandText = sql.CommandText };
                foreach (SqlParameter p in sql.Parameters)
                    command.Parameters.Add(((ICloneable)p).Clone());
                return command;
            }
        }
    }

    class StandInConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();
        public StandInConnection() { Inner.StateChange += (s, e) => OnStateChange(e); }
        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        protected override DbProviderFactory DbProviderFactory => StandInFactory.Instance;
        public override void ChangeDatabase(string name) => Inner.ChangeDatabase(name);
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };
        protected override DbTransaction BeginDbTransaction(IsolationLevel level) =>
            new StandInTransaction { Owner = this, Inner = Inner.BeginTransaction(level) };
    }

    class StandInTransaction : DbTransaction
    {
        internal StandInConnection Owner;
        internal NpgsqlTransaction Inner;
        protected override DbConnection DbConnection => Owner;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();
    }

    class StandInCommand : DbCommand
    {
        readonly SqlParameterCollection parameters = new SqlCommand().Parameters;
        public override string CommandText { get; set; }
        /// <summary>
        /// Stored but never copied into the NpgsqlCommand, so it has no effect here, unlike
        /// SqlCommand, where it limits how long a command may run.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbParameter CreateDbParameter() => new SqlParameter();
        /// <summary>
        /// Does nothing here, while SqlCommand.Cancel asks the server to stop the running command.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Does nothing here, unlike SqlCommand.Prepare, which prepares the command on the server.
        /// </summary>
        public override void Prepare() { }
        public override int ExecuteNonQuery() => ToPostgres().ExecuteNonQuery();
        public override object ExecuteScalar() => ToPostgres().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ToPostgres().ExecuteReader(behavior);

        NpgsqlCommand ToPostgres()
        {
            var sql = Regex.Replace(CommandText, @"\[([^\]]*)\]", "\"$1\"");
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline);
            sql = Regex.Replace(sql, @"^(\w+) (@\w+(, @\w+)*)$", "SELECT * FROM $1($2)");
            var command = new NpgsqlCommand(sql, ((StandInConnection)Connection).Inner);
            foreach (SqlParameter p in parameters)
                command.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            return command;
        }
    }
}
