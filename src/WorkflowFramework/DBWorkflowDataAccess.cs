using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Reads a workflow's own SQLite database.
    /// </summary>
    public class DBWorkflowDataAccess
    {
        private string dbPath;

        /// <summary>
        /// Take the database path from the collection, under DBWorkflowResource.DBNVColumnName.
        /// </summary>
        public void Initialize(NameValueCollection properties)
        {
            dbPath = properties[DBWorkflowResource.DBNVColumnName];
        }

        /// <summary>
        /// Add the workflow's result file paths.
        /// </summary>
        public void GetResultfiles(ref List<string> resultFiles)
        {
            resultFiles.AddRange(ReadColumn("SELECT FilePath FROM ResultFile", null));
        }

        /// <summary>
        /// Set the workflow's QC configuration file path, when it has one.
        /// </summary>
        public void GetQCConfigurationFile(ref string qcConfigurationFile)
        {
            qcConfigurationFile = ReadColumn("SELECT FilePath FROM QCConfiguration", null).FirstOrDefault() ?? qcConfigurationFile;
        }

        /// <summary>
        /// Read the first column of a query's rows; none when no database path is set.
        /// </summary>
        protected List<string> ReadColumn(string sql, string value)
        {
            List<string> rows = new List<string>();
            if (string.IsNullOrEmpty(dbPath))
            {
                return rows;
            }

            using SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbPath, Mode = SqliteOpenMode.ReadOnly }.ToString());
            using SqliteCommand command = new SqliteCommand(sql, connection);
            if (value != null)
            {
                command.Parameters.AddWithValue("@value", value);
            }

            connection.Open();
            using SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                rows.Add(reader.GetString(0));
            }

            return rows;
        }
    }
}
