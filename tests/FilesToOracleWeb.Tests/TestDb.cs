/*
 * Builds a throwaway SQLite database file by running the sqlite3 tool over the site's Schema.sql
 * and Dictionary.sql, then opens the file as the Data Source of an OracleConnection. Scalar and P
 * go through the site's own SQLCommands helper, so tests bind parameters the way the site does.
 * Dispose closes the connection and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Diagnostics;
using System.IO;
using ReadDataFromDB;

namespace FilesToOracleWeb.Tests
{
    /// <summary>
    /// A new database file from the site's schema and the stand-in's dictionary.
    /// </summary>
    public sealed class TestDb : IDisposable
    {
        /// <summary>
        /// Found once, when the type is first used, by walking up from the test output folder.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static readonly string QueriesPath = Path.Combine(Root, "FilesToOracleWeb", "src", "SQLCommands", "SQLQueries.xml");
        public readonly OracleConnection Con;
        /// <summary>
        /// A Guid name in the temp folder gives each instance a file of its own.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public TestDb()
        {
            // Both scripts run in one sqlite3 call, schema first, so the second script runs
            // against tables that already exist.
            Process p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + file + "\" \".read " +
                Path.Combine(Root, "FilesToOracleWeb", "src", "SQLCommands", "Schema.sql") + "\" \".read " +
                Path.Combine(Root, "stubs", "Database", "Dictionary.sql") + "\"") { UseShellExecute = false });
            // Waiting keeps Open from running before the file is built.
            p.WaitForExit();
            Con = new OracleConnection("Data Source=" + file);
            Con.Open();
        }

        public object Scalar(string sql, params OracleParameter[] parameters)
        {
            string error;
            // ExecScalar reports failure through the out string; any non-empty text is thrown as
            // an exception.
            object result = new SQLCommands(Con).ExecScalar(sql, null, out error, new List<OracleParameter>(parameters));
            if (error != string.Empty)
                throw new InvalidOperationException(error);
            return result;
        }

        public static OracleParameter P(string name, object value)
        {
            // DateTime values are bound with the DateTime type and every other value as VarChar.
            return SQLCommands.addParam(value is DateTime ? OracleType.DateTime : OracleType.VarChar, value, name);
        }

        public void Dispose()
        {
            Con.Dispose();
            File.Delete(file);
        }

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The loop climbs one folder at a time until it finds the folder holding
            // FilesToOracleWeb.slnx. TrimEnd drops a trailing separator so that GetDirectoryName
            // goes up a level instead of returning the same folder.
            while (!File.Exists(Path.Combine(dir, "FilesToOracleWeb.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
