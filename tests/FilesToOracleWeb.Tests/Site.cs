/*
 * The HttpClient carries a cookie container, so one Site's calls share the server session. Method
 * calls go to the page URL plus /method; SITE_URL overrides the default. The assembly attribute
 * stops tests from running in parallel, since they all share one running site and its database
 * file. Sql and Params cover writing to that file directly and building the page's loader fields.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;
using ReadDataFromDB;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FilesToOracleWeb.Tests
{
    /// <summary>
    /// Calls the page methods of the started site (SITE_URL) as the page's script does: a JSON POST
    /// answered by {"d": ...}, in one session. Saves one loader for the tests to share, and deletes it after.
    /// </summary>
    public sealed class Site : IDisposable
    {
        private static readonly string url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/dafault.aspx";
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public readonly string Loader = NewName();
        /// <summary>
        /// Field initializers run before the constructor body, so Loader and Folder are already set
        /// when SaveLoader is called.
        /// </summary>
        public readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), NewName())).FullName;

        public Site()
        {
            // Both the loader fields and the ';'-joined mails are URL-escaped, as the page sends
            // them; an empty answer means the save succeeded.
            string error = Call("SaveLoader", new { input_params = Params(Loader, Folder, "7z"), name = Loader, SaveOrChange = "save",
                mails = Uri.EscapeDataString("ivanov@example.com;nobody@example.com") });
            if (error != "")
                throw new InvalidOperationException(error);
        }

        public void Dispose()
        {
            Call("DeleteLoader", new { name = Loader });
            Directory.Delete(Folder, true);
        }

        /// <summary>A statement with :name on the started site's database file, for what no page method does.</summary>
        public static void Sql(string sql, string name)
        {
            // The stub's Path.Combine leaves an absolute Data Source unchanged, so this opens the
            // site's App_Data file and not one beside the tests.
            using (OracleConnection con = new OracleConnection("Data Source=" + Path.Combine(TestDb.Root, "FilesToOracleWeb", "src", "App_Data", "FilesToOracle.db")))
            {
                con.Open();
                string error;
                new SQLCommands(con).ExecNonQuery(sql, null, out error, new List<OracleParameter> { TestDb.P("name", name) });
                if (error != string.Empty)
                    throw new InvalidOperationException(error);
            }
        }

        /// <summary>
        /// T plus 12 hex digits gives 13 characters that start with a letter.
        /// </summary>
        public static string NewName() { return "T" + Guid.NewGuid().ToString("N").Substring(0, 12); }

        public string Page() { return client.GetStringAsync(url).Result; }

        public dynamic Call(string method, object args)
        {
            HttpResponseMessage response = client.PostAsync(url + "/" + method,
                new StringContent(json.Serialize(args), Encoding.UTF8, "application/json")).Result;
            // The HTTP status is not checked; a reply without a d member throws
            // KeyNotFoundException.
            return json.Deserialize<Dictionary<string, object>>(response.Content.ReadAsStringAsync().Result)["d"];
        }

        /// <summary>The "name=value;…" answers.</summary>
        public Dictionary<string, string> CallParsed(string method, object args)
        {
            // Each part is split at its first '=', so a=1;b=x=y gives a as 1 and b as x=y. Parts
            // without '=' are dropped, and a repeated name makes ToDictionary throw.
            return ((string)Call(method, args)).Split(';').Where(p => p.Contains("="))
                .ToDictionary(p => p.Substring(0, p.IndexOf('=')), p => p.Substring(p.IndexOf('=') + 1));
        }

        /// <summary>The loader's fields as the page sends them to SaveLoader.</summary>
        public static string Params(string name, string path, string archiver)
        {
            // With no archiver, isArchive is No in both fields and two empty archive fields are
            // added; with 7z they are left out. The value of v_WHAT_DATE, work_day = 1, keeps its
            // inner '=', since PrepareParams cuts a pair at its first '='.
            string isArchive = archiver == "" ? "No" : "Yes";
            string s = "v_Name=" + name + ";v_Path=" + path + ";v_procedures=PKG_LOAD.LOAD_ACCOUNTS;v_isactive=Yes;v_txtdestfile=a.txt" +
                ";v_dir_templatedate1=;v_dir_templatetextbetweend1d2=;v_dir_templatedate2=;v_dir_templatetextbetweend2d3=;v_dir_templatedate3=" +
                ";v_file_templatedate1=;v_file_templatetextbetweend1d2=;v_file_templatedate2=;v_file_templatetextbetweend2d3=;v_file_templatedate3=" +
                ";v_isarchive=" + isArchive + ";v_selfiletype=txt;v_WHAT_DATE=work_day = 1;v_schedlselect=day;v_schedlWeek=;v_schedlMonthWorkDay=;v_schedlMonthDay=5" +
                ";v_stInterval_hours=1;v_stInterval_minutes=30;v_send_teschedl_hours=8;v_send_teschedl_minutes=0" +
                ";archivNames=" + archiver + ";archivator_string=;isArchive=" + isArchive + (archiver == "" ? ";v_id_archive=;v_ARCHIVE_STRING_IND=" : "");
            return Uri.EscapeDataString(s);
        }
    }
}
