/*
 * Two loaders are seeded into each fresh TestDb: Daily as id 1 and Monthly as id 2. The tests then
 * run the named queries from QueriesPath for name and procedure checks, saving a mail with its
 * links inside transactions, and writing a log row and finding it again.
 */
using System;
using System.Data.OracleClient;
using DataLayer;
using ReadDataFromDB;
using Xunit;
using static FilesToOracleWeb.Tests.TestDb;

namespace FilesToOracleWeb.Tests
{
    /// <summary>
    /// The named queries and the schema, through the data layer's calls on a new database file.
    /// </summary>
    public class QueriesTests : IDisposable
    {
        private readonly TestDb db = new TestDb();

        public QueriesTests()
        {
            db.Scalar("insert into loaders (id, name, path) values (1, 'Daily', '/in'), (2, 'Monthly', '/in')");
        }

        public void Dispose() { db.Dispose(); }

        [Fact]
        public void LoaderName_FoundAndNotFound()
        {
            LoadersTable table = new LoadersTable();
            // The padded lower-case name still matches Daily, so the check trims and ignores case;
            // errorList stays empty while the queries succeed.
            Assert.True(table.isExistsName(db.Con, QueriesPath, " daily "));
            Assert.False(table.isExistsName(db.Con, QueriesPath, "Weekly"));
            Assert.Empty(table.errorList);
        }

        [Fact]
        public void Procedure_DottedInPackage_PlainStandalone()
        {
            ProceduresTable table = new ProceduresTable();
            // A dotted name matches only a procedure in that package, and a plain name only a
            // standalone one, in any case. LOAD_CLIENTS exists standalone, and LOAD_ACCOUNTS only
            // inside PKG_LOAD.
            Assert.True(table.isExistsProcedure(db.Con, QueriesPath, "pkg_load.load_accounts"));
            Assert.True(table.isExistsProcedure(db.Con, QueriesPath, "LOAD_CLIENTS"));
            Assert.False(table.isExistsProcedure(db.Con, QueriesPath, "PKG_LOAD.LOAD_CLIENTS"));
            Assert.False(table.isExistsProcedure(db.Con, QueriesPath, "LOAD_ACCOUNTS"));
            Assert.Empty(table.errorList);
        }

        [Fact]
        public void Mail_SavedOnceLinkedTwice()
        {
            MailsTable table = new MailsTable();
            string error;
            // As SaveMails hands on each address: the same text, as typed, to all three.
            foreach (string loader in new[] { "Daily", "Monthly" })
            {
                // There is one transaction per loader. On the first pass CheckMail finds nothing,
                // so SaveMail runs; on the second it finds the mail and only the link is added,
                // giving one mail and two links.
                OracleTransaction trans = db.Con.BeginTransaction();
                if (!table.CheckMail(" Ivanov@example.com ", db.Con, out error, Queries.Get("CheckMail", QueriesPath), trans))
                    table.SaveMail(" Ivanov@example.com ", db.Con, out error, Queries.Get("SaveMail", QueriesPath), trans);
                table.SaveMailRelations(" Ivanov@example.com ", loader, db.Con, out error, Queries.Get("SaveMailRelations", QueriesPath), trans);
                trans.Commit();
            }

            // SQLite's count comes back as Int64, hence 1L.
            Assert.Equal(1L, db.Scalar("select count(*) from mails"));
            Assert.Equal(2L, db.Scalar("select count(*) from loader_mails"));
            MailsTable mails = new MailsTable();
            mails.LoadSpecific("LoadMailsOneLoader", new System.Collections.Generic.List<OracleParameter> { P("v_name", "monthly") }, db.Con, QueriesPath);
            // The stored mail has lost its surrounding spaces but kept its case, and the
            // lower-case loader name still finds Monthly.
            Assert.Equal("Ivanov@example.com", mails.Rows[0]["MAIL"]);
        }

        [Fact]
        public void LogRow_FoundAgainByGetLogId()
        {
            LoadersTable loader = new LoadersTable();
            string error;
            int id = loader.GetLoaderId("daily", db.Con, out error, Queries.Get("GetLoaderId", QueriesPath));
            DateTime start;
            error += loader.SaveLog(id, "user", db.Con, "Start", out start, Queries.Get("SaveDataToLog", QueriesPath),
                "/in/file.txt", new DateTime(2026, 1, 2), new DateTime(2026, 1, 3), "Testing");
            // GetLogId is given the loader id, the user and the start time that SaveLog reported,
            // and must return the row just written, the first one, with id 1.
            int logId = loader.GetLogId(id, "user", start, db.Con, out error, Queries.Get("GetLogId", QueriesPath));

            Assert.Equal("", error);
            Assert.Equal(1, id);
            Assert.Equal(1, logId);
            Assert.Equal("/in/file.txt", db.Scalar("select testingfileinput from load_log where id = :id", P("id", logId)));
        }
    }
}
