/*
 * Each test gets a fresh TestDb, because xUnit builds a new class instance per test and Dispose
 * removes the database. AddLoader inserts loader rows with named parameters. The rows then come
 * back through each table's Load or LoadSpecificQuery, and errors are checked through GetError or
 * the out text of the save calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using DataLayer;
using ReadDataFromDB;
using Xunit;
using static FilesToOracleWeb.Tests.TestDb;

namespace FilesToOracleWeb.Tests
{
    public class DataLayerTests : IDisposable
    {
        private readonly TestDb db = new TestDb();

        public void Dispose() { db.Dispose(); }

        private void AddLoader(int id, string name, string path, DateTime? created = null)
        {
            db.Scalar("insert into loaders (id, name, path, created_date) values (:id, :name, :path, :created)",
                P("id", id), P("name", name), P("path", path), P("created", created));
        }

        [Fact]
        public void DirectoriesTable_SplitsPathsIntoDistinctFolders()
        {
            // Worked split: \\srv\in\daily gives \\srv, \in and \daily. \\SRV\in\monthly adds only
            // \monthly, since \\SRV matches \\srv in any case. /data/in/ gives /data and /in/,
            // with the trailing slash kept on the last part, so /in/ counts apart from \in.
            AddLoader(1, "A", @"\\srv\in\daily");
            AddLoader(2, "B", @"\\SRV\in\monthly");
            AddLoader(3, "C", "/data/in/");
            DirectoriesTable table = new DirectoriesTable();
            table.Load(db.Con, QueriesPath);

            Assert.Equal("", table.GetError());
            Assert.Equal(new[] { @"\\srv", @"\in", @"\daily", @"\monthly", "/data", "/in/" },
                table.Rows.Cast<DataRow>().Select(r => r["Directories"].ToString()));
        }

        [Fact]
        public void LoadersTable_FillsCreatedDateStr()
        {
            AddLoader(1, "Daily", "/in", new DateTime(2026, 3, 5, 14, 7, 0));
            AddLoader(2, "Never", "/in");
            LoadersTable table = new LoadersTable();
            table.Load(db.Con, QueriesPath);

            Assert.Equal("", table.GetError());
            // 14:07 on 5 March 2026 shows as day.month.two-digit-year hours:minutes. A loader with
            // no created date gets DBNull, not an empty string.
            Assert.Equal("05.03.26 14:07", table.Rows[0]["CREATED_DATE_STR"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["CREATED_DATE_STR"]);
        }

        [Fact]
        public void LogAndMessages_GenerateColumnsAgainOnEveryRow()
        {
            AddLoader(1, "A", "/in");
            db.Scalar("insert into load_log (id, name_id, status, num_rows) values (1, 1, 'Start', 7)");
            db.Scalar("insert into load_log (id, name_id, status) values (2, 1, 'Finish')");
            LogTable log = new LogTable();
            log.LoadSpecificQuery("select status, num_rows from load_log order by id", null, db.Con, QueriesPath);

            Assert.Equal("", log.GetError());
            // Id comes first, then the query's columns in their order, each only once, although
            // both rows went through the column step.
            Assert.Equal(new[] { "Id", "status", "num_rows" }, log.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("Start", log.Rows[0][log.CN(LogTable.ColName.status)]);
            // Convert is needed because SQLite hands integers back as Int64.
            Assert.Equal(7, Convert.ToInt32(log.Rows[0][log.CN(LogTable.ColName.num_rows)]));
            Assert.Equal("Finish", log.Rows[1][log.CN(LogTable.ColName.status)]);
        }

        [Fact]
        public void MakeInputParamList_TakesTheNamesTheQueryBinds()
        {
            string input = "v_Name=Daily;v_Path=;archivNames=7z;v_unused=x";
            // Trace: the query binds v_Name, v_Path and v_other. v_Name gets Daily, and the empty
            // v_Path becomes DBNull. archivNames and v_unused bind nothing and are skipped, and
            // v_other, absent from the input, gets no parameter.
            List<OracleParameter> list = PrepareParams.MakeInputParamList(input, "insert into t values (:v_Name, :v_Path, :v_other)");

            Assert.Equal(new[] { "v_Name", "v_Path" }, list.Select(p => p.ParameterName));
            Assert.Equal("Daily", list[0].Value);
            Assert.Equal(DBNull.Value, list[1].Value);
            Assert.Equal("7z", PrepareParams.getParamFromNamedArray(input, "archivNames", ';'));
            Assert.Equal("", PrepareParams.getParamFromNamedArray(input, "isArchive", ';'));
        }

        [Fact]
        public void FailingQuery_IsReportedByGetErrorAndByTheMailSaves()
        {
            MailsTable table = new MailsTable();
            table.LoadSpecificQuery("select mail from no_such_table", null, db.Con, QueriesPath);

            Assert.Contains("no_such_table", table.GetError());
            // A missing file gives Init's error text rather than an exception.
            Assert.NotEqual("", Queries.Init("/no/such/file.xml"));
            string error;
            table.SaveMail("a@example.com", db.Con, out error, "insert into no_such_table values (:mail)", null);
            Assert.Contains("no_such_table", error);
            table.SaveMailRelations("a@example.com", "A", db.Con, out error, "insert into no_such_table values (:name, :mail)", null);
            Assert.Contains("no_such_table", error);
        }
    }
}
