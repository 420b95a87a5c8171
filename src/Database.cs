using System;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace MotionDatabaseTools
{
    /// <summary>
    /// The one connection to the motion database. The provider is the one that the setting
    /// DatabaseProvider names, or ProjectStrings.DATABASE_TYPE where none is set.
    /// </summary>
    public class Database
    {
        #region fields
        private static Database _Instance;
        private DbConnection _Connection;
        #endregion fields

        private Database()
        {
        }

        public static Database Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new Database();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Opens the database file at dbNamePath, closing any connection opened before.
        /// </summary>
        public void Open(String dbNamePath)
        {
            Close();
            String provider = ConfigurationManager.AppSettings["DatabaseProvider"];
            if (String.IsNullOrEmpty(provider))
                provider = ProjectStrings.DATABASE_TYPE;

            _Connection = DbProviderFactories.GetFactory(provider).CreateConnection();
            _Connection.ConnectionString = String.Format(ProjectStrings.CONNECTION_STRING_TEMPL, dbNamePath);
            _Connection.Open();
        }

        public void Close()
        {
            if (_Connection != null)
                _Connection.Close();
            _Connection = null;
        }

        /// <summary>
        /// The caller closes the reader. Values take the query's ? placeholders in order.
        /// </summary>
        public IDataReader ExecuteRead(String query, params object[] values)
        {
            return CreateCommand(query, values).ExecuteReader();
        }

        /// <summary>
        /// Returns the number of rows changed.
        /// </summary>
        public int ExecuteWrite(String command, params object[] values)
        {
            return CreateCommand(command, values).ExecuteNonQuery();
        }

        /// <summary>
        /// Runs an INSERT into table and returns the ID that the new row was given. MAX(ID) is
        /// used because @@IDENTITY is not known to every engine the provider may be.
        /// </summary>
        public int ExecuteInsertAutoGenId(String command, String table, params object[] values)
        {
            ExecuteWrite(command, values);
            return Convert.ToInt32(CreateCommand("SELECT MAX(ID) FROM " + table, new object[0]).ExecuteScalar());
        }

        private DbCommand CreateCommand(String text, object[] values)
        {
            if (_Connection == null)
                throw new InvalidOperationException(ProjectStrings.DB_CONN_NOT_OPEN);

            DbCommand command = _Connection.CreateCommand();
            command.CommandText = text;
            foreach (object value in values)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.Value = value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
