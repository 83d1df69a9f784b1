/*
 * Starts test runs of the shared loader with SaveLog, follows them with CheckStatusLog and stops
 * them with KillProcess. One run reads a 20000-line file to the end. Another reads a named pipe
 * that nothing writes to, so the worker stays busy until it is killed. A third asks for a loader
 * that was never saved.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace FilesToOracleWeb.Tests
{
    /// <summary>
    /// Test runs of a loader: SaveLog starts the worker, CheckStatusLog follows it, KillProcess stops it.
    /// </summary>
    public class TestRunTests : IClassFixture<Site>
    {
        private readonly Site site;

        public TestRunTests(Site site) { this.site = site; }

        private Dictionary<string, string> SaveLog(string name, string status, string logId, string file)
        {
            // Status Start with log id "-1" begins a new run and returns its log_id; the two date
            // fields are sent as day.month.year.
            return site.CallParsed("SaveLog", new { name, status, txt_log_id = logId, TESTINGFILEINPUT = file, TESTINGDATEPATH = "14.12.2026", TESTINGDATEFILE = "15.12.2026" });
        }

        private Dictionary<string, string> Status(string logId)
        {
            return site.CallParsed("CheckStatusLog", new { txt_log_id = logId });
        }

        [Fact]
        public void Run_FinishesWithTheFilesLineCount()
        {
            string file = Path.Combine(site.Folder, "rows.txt");
            // More lines than the pipe to the site holds: the worker writes each to its console.
            File.WriteAllLines(file, Enumerable.Range(1, 20000).Select(i => i + ";a"));
            Dictionary<string, string> started = SaveLog(site.Loader, "Start", "-1", file);
            Assert.Equal("", started["error"]);
            string logId = started["log_id"];

            Dictionary<string, string> status = Status(logId);
            // The loop polls up to 60 times, sleeping half a second after each poll, for about 30
            // seconds in all, and stops early once the status is Finish.
            for (int i = 0; i < 60 && status["status"] != "Finish"; i++, Thread.Sleep(500))
                status = Status(logId);
            Assert.Equal("Finish", status["status"]);
            // The number of rows must equal the number of lines written above.
            Assert.Equal("20000", status["num_rows"]);
            Assert.Equal("Testing", status["message"]);
            Assert.EndsWith(" : Прочитано строк: 20000", status["messages"]);

            // A kill after the run has ended reports that the process is already over, and SaveLog
            // with Finish and the same log id closes the run without error.
            Assert.StartsWith("message=Процесс уже завершился!;", (string)site.Call("KillProcess", new { txt_log_id = logId }));
            Assert.Equal("", SaveLog(site.Loader, "Finish", logId, file)["error"]);
        }

        [Fact]
        public void Run_StillReading_IsStoppedByKillProcess()
        {
            string fifo = Path.Combine(site.Folder, "pipe");
            // mkfifo makes a named pipe; opening it for reading blocks while no writer exists, so
            // the run cannot finish on its own.
            Process.Start("mkfifo", fifo).WaitForExit();
            string logId = SaveLog(site.Loader, "Start", "-1", fifo)["log_id"];
            // The one-second pause lets the worker start before its status is read.
            Thread.Sleep(1000);

            Dictionary<string, string> status = Status(logId);
            Assert.Equal("Start", status["status"]);
            Assert.Equal("", status["error"]);
            Assert.StartsWith("message=Процесс был остановлен пользователем!;", (string)site.Call("KillProcess", new { txt_log_id = logId }));
            // The second kill finds no process reference, which shows that the first kill removed
            // it.
            Assert.StartsWith("message=Не найдена ссылка на процесс!;", (string)site.Call("KillProcess", new { txt_log_id = logId }));
            // Killing does not write Finish, so the status stays Start.
            Assert.Equal("Start", Status(logId)["status"]);
        }

        [Fact]
        public void SaveLog_ForALoaderNeverSaved()
        {
            Dictionary<string, string> answer = SaveLog(Site.NewName(), "Start", "-1", "/none");
            Assert.StartsWith("ERROR: Загрузчик с таким именем не найден!", answer["error"]);
            // log_id stays "-1" when the loader is unknown.
            Assert.Equal("-1", answer["log_id"]);
        }
    }
}
