/*
 * Page whose static web methods back the page's script: they return loaders, directories,
 * procedures and mail lists as XML, check paths and names, save and delete loaders and execution
 * accounts, and start, poll and stop a worker process per run log. Each method builds a Storage
 * over the application cache to obtain an Oracle connection. Most replies are "key=value;" strings
 * or bare error text rather than exceptions. SaveLog with status "Start" launches the worker and
 * keeps the Process and its stderr task in session, keyed by the log id. CheckStatusLog and
 * KillProcess read those entries, so they can only see processes started in the same session.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Xml;

using System.Xml.Serialization;
using System.IO;
using System.Data.OracleClient;
using System.Data;
using System.Text;
using DataLayer;
using System.Web.Services;

using System.Web.UI.HtmlControls;
using System.Diagnostics;
using ActiveDirectoryHelper;
using System.Web.Script.Serialization;

using Impersonalization;
using EncryptDecrypt;

namespace FilesToOracleWeb
{
    public partial class dafault : System.Web.UI.Page
    {
        /// <summary>
        /// On the first request only, the error label shows whatever Init returns for the factory's
        /// configured path; postbacks leave it unchanged.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                errLbl.InnerText = ReadDataFromDB.Queries.Init(SQLCommands.Factory.const_Path);
            }
        }


        /// <summary>
        /// Loads the procedures table and returns it as XML with schema, or only the error text
        /// when loading fails.
        /// </summary>
        [System.Web.Services.WebMethod]
        [System.Web.Script.Services.ScriptMethod(UseHttpGet = true,
        ResponseFormat = System.Web.Script.Services.ResponseFormat.Xml)]
        public static string GetProcedures()
        {
            ProceduresTable table = new ProceduresTable();
            string error = string.Empty;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            SQLCommands.Factory.Load(table, s, out error);
            if (error != string.Empty)
            {
                return error;
            }

            StringWriter stringWriter = new StringWriter();
            table.WriteXml(stringWriter, System.Data.XmlWriteMode.WriteSchema, false);
            return stringWriter.ToString();
        }


        /// <summary>
        /// Load errors and Active Directory validation messages are both collected, and any of them
        /// replaces the XML with the combined text.
        /// </summary>
        [System.Web.Script.Services.ScriptMethod(UseHttpGet = true,
            ResponseFormat = System.Web.Script.Services.ResponseFormat.Xml)]
        [System.Web.Services.WebMethod]
        public static string GetMails()
        {
            MailsTable table = new MailsTable();
            string error = string.Empty;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            SQLCommands.Factory.Load(table, s, out error);

            string mistake;
            table.ValidateMail(ConfigurationManager.AppSettings["ActiveDirectoryServer"], out mistake);
            if (mistake != string.Empty)
            {
                error += mistake;
            }

            if (error != string.Empty)
            {
                return error;
            }

            StringWriter stringWriter = new StringWriter();
            table.WriteXml(stringWriter, System.Data.XmlWriteMode.WriteSchema, false);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Same XML-or-error reply as GetProcedures, produced through Helper.LoadTableToXML.
        /// </summary>
        [System.Web.Script.Services.ScriptMethod(UseHttpGet = true,
                ResponseFormat = System.Web.Script.Services.ResponseFormat.Xml)]
        [System.Web.Services.WebMethod]
        public static string GetDirectories()
        {
            DirectoriesTable table = new DirectoriesTable();
            string error;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);

            StringWriter stringWriter = Helper.Helper.LoadTableToXML(table, s, out error);
            if (stringWriter == null)
            {
                return error;
            }
            return stringWriter.ToString();
        }

        /// <summary>
        /// Returns the loaders table as XML with schema, or the load error text when loading fails.
        /// </summary>
        [System.Web.Services.WebMethod]
        [System.Web.Script.Services.ScriptMethod(UseHttpGet = true,
                ResponseFormat = System.Web.Script.Services.ResponseFormat.Xml)]
        public static string GetNames()
        {
            LoadersTable table = new LoadersTable();
            string error;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);

            StringWriter stringWriter = Helper.Helper.LoadTableToXML(table, s, out error);
            if (stringWriter == null)
            {
                return error;
            }
            return stringWriter.ToString();
        }

        /// <summary>
        /// Returns CheckDirFile's "OK", "Fail" or "Error: ..." result, or "Error: " plus the
        /// connection error when no connection could be obtained.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GetStatusDir(string name, string inputDir, string DirOrFile)
        {
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            string error;
            Helper.CreateOrEdit CoE = new Helper.CreateOrEdit(s.Connection(out error));
            string str = string.Empty;
            if (error == string.Empty)
            {
                str = CoE.CheckDirFile(name, inputDir, DirOrFile);
            }
            else
            {
                str = "Error: " + error;
            }
            return str;
        }

        /// <summary>
        /// Reply is "error=...;archivator_str=...", and both values are empty when the load
        /// succeeds but finds no matching row.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GetArchivators(string archivator)
        {
            string error, archivator_str;
            Helper.CreateOrEdit.LoadArchiveStr(archivator, out error, out archivator_str);
            return "error=" + error + ";archivator_str=" + archivator_str;
        }

        /// <summary>
        /// Returns the text "valid" or "invalid" depending on whether the Active Directory lookup
        /// finds the address on the configured server.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string ValidateMail(string mail)
        {
            if (ADHelper.IsExists(mail, ConfigurationManager.AppSettings["ActiveDirectoryServer"]))
            {
                return "valid";
            }
            else
            {
                return "invalid";
            }
        }
       

        /// <summary>
        /// Checks existence using the query file SQLCommands\SQLQueries.xml under the application's
        /// physical root.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static bool ValidateProcedure(string procedure)
        {
            ProceduresTable table = new ProceduresTable();
            string error;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);

            if (table.isExistsProcedure(s.Connection(out error), System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "\\SQLCommands\\SQLQueries.xml", procedure))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same check as ValidateProcedure but for loader names; true means a loader with this name
        /// exists.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static bool ValidateLoaderName(string name)
        {
            LoadersTable table = new LoadersTable();
            string error;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);

            if (table.isExistsName(s.Connection(out error), System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "\\SQLCommands\\SQLQueries.xml", name))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The parameter string and the mail list arrive URL-escaped and are decoded before saving;
        /// the current user's identity name is passed along, and the factory's reply is returned
        /// unchanged.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string SaveLoader(string input_params, string name, string SaveOrChange, string mails)
        {
            string decode_input_params = Uri.UnescapeDataString(input_params);
            string decode_mails = Uri.UnescapeDataString(mails);
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            return SQLCommands.Factory.SaveLoader(decode_input_params, System.Web.HttpContext.Current.User.Identity.Name,
                name, s, SaveOrChange, decode_mails);

        }

        /// <summary>
        /// Deletes under the current user's identity name and returns the factory's reply as is.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string DeleteLoader(string name)
        {
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            return SQLCommands.Factory.DeleteLoader(name, System.Web.HttpContext.Current.User.Identity.Name, s);

        }

        /// <summary>
        /// Builds "col=val;..." from the first loader row, appends ";mails=a,b" from the mail rows,
        /// and returns the whole string URL-escaped. Any load or mail validation error instead
        /// returns "ERROR " plus the combined text, unescaped.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string GetLoader(string name)
        {
            LoadersTable table = new LoadersTable();
            table.isAutoColumns = true;
            string error;
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);

            SQLCommands.Factory.LoadOneLoader(table, name, "LoadersTableElem", s, out error);

            MailsTable M_table = new MailsTable();
            string mistake;
            SQLCommands.Factory.LoadOneLoader(M_table, name, "LoadMailsOneLoader", s, out mistake);
            if (mistake != string.Empty)
            {
                error += mistake;
            }
            string validate_mistake;        
            M_table.ValidateMail(ConfigurationManager.AppSettings["ActiveDirectoryServer"], out validate_mistake);
            if (validate_mistake != string.Empty)
            {
                error += validate_mistake;
            }

            if (error == string.Empty)
            {
                string re = string.Empty;
                if (table.Rows.Count > 0)
                {
                    re = Helper.Helper.ConvertDataRowToJson(table, table.Rows[0]);
                }
                StringBuilder mails = new StringBuilder();
                if (M_table.Rows.Count > 0)
                {
                    for (int i = 0; i < M_table.Rows.Count; i++)
                    {
                        object mail_str = M_table.Rows[i][M_table.CN(MailsTable.ColName.MAIL)];
                        // Only string values are joined, so DBNull mails are skipped and never
                        // leave an empty entry between commas.
                        if (mail_str is string)
                        {
                            if (mails.Length > 0)
                            {
                                mails.Append(",");
                            }
                            mails.Append(mail_str);
                        }
                    }
                    // With no mail rows the mails key is left out entirely; with rows that are all
                    // null it is present but empty.
                    re += ";mails=" + mails.ToString();
                }


                // Escaping turns the "=", ";" and "," separators into percent codes, so the reply
                // travels as one URL-safe string.
                return Uri.EscapeDataString(re);
            }
            else
            {
                error = "ERROR " + error;
                return error;
            }
        }

        /// <summary>
        /// Records a run event for a loader. The factory may change log_id, which is passed by
        /// reference, and supplies the event time. Only when status is "Start" and saving succeeded
        /// does it launch the configured worker executable with the log id as its only argument.
        /// Reply is "error=...;log_id=...;time=" with the time formatted dd.MM.yyyy HH:mm:ss.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string SaveLog(string name, string status, string txt_log_id,
            string TESTINGFILEINPUT, string TESTINGDATEPATH, string  TESTINGDATEFILE)
        {

            DateTime dt_TESTINGDATEPATH = GetDateFromString(TESTINGDATEPATH);

            DateTime dt_TESTINGDATEFILE = GetDateFromString(TESTINGDATEFILE);

            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);

            // Convert.ToInt32 returns 0 for null and throws on non-numeric text, which fails the
            // whole call.
            int log_id = Convert.ToInt32(txt_log_id);
            string error = string.Empty;
            DateTime time;
            SQLCommands.Factory.SaveLog(ref log_id, out time, name, System.Web.HttpContext.Current.User.Identity.Name,
                s, status, out error,TESTINGFILEINPUT,dt_TESTINGDATEPATH,dt_TESTINGDATEFILE);


            if (error == string.Empty && status == "Start")
            {
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.UseShellExecute = false;
                    startInfo.FileName = ConfigurationManager.AppSettings["PathToWorkProcess"];
                    startInfo.Arguments = log_id.ToString();
                    startInfo.RedirectStandardError = true;
                    startInfo.RedirectStandardOutput = true;
                    // Standard output is drained asynchronously by BeginOutputReadLine, and
                    // standard error is read to the end in a task stored below. Both redirected
                    // pipes are consumed, so the worker cannot stall on a full pipe buffer.
                    Process myprocess = Process.Start(startInfo);
                    myprocess.BeginOutputReadLine();

                    // The Process and its pending stderr task are kept in session under keys
                    // suffixed with the log id, for example "procId42" and "procErr42".
                    System.Web.HttpContext.Current.Session.Add("procId" + log_id.ToString(), myprocess);
                    System.Web.HttpContext.Current.Session.Add("procErr" + log_id.ToString(), myprocess.StandardError.ReadToEndAsync());

                }
                catch (Exception ex)
                {
                    // A launch failure only adds its message to error; log_id and time are still
                    // returned.
                    error += ex.Message;
                }
            }
            return "error=" + error +
                 ";log_id=" + log_id.ToString() + ";" +
                 "time=" + time.ToString("dd.MM.yyyy HH:mm:ss");
        }


        /// <summary>
        /// Splits on dots and reads the first part as the day, the second as the month and the
        /// third as the year. Parts beyond the third are ignored, fewer than three parts give
        /// DateTime.MinValue, and non-numeric or out-of-range parts throw.
        /// </summary>
        private static DateTime GetDateFromString(string datestr)
        {
            string[] dateAr = datestr.Split('.');
            DateTime result = DateTime.MinValue;
            if (dateAr.Length >= 3)
            {
                result = new DateTime(Convert.ToInt32(dateAr[2]), 
                    Convert.ToInt32(dateAr[1]), Convert.ToInt32(dateAr[0]));
            }
            return result;
        }

        /// <summary>
        /// Polls a run by reading its log row and the collected log messages. The reply holds the
        /// keys error, log_id, status, finish_time, num_rows, message and messages as key=value
        /// pairs. With no log row, status is empty, the time is DateTime.MinValue and num_rows is
        /// -1.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string CheckStatusLog(string txt_log_id)
        {
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            string error = string.Empty;
            OracleConnection Con = s.Connection(out error);

            int log_id = Convert.ToInt32(txt_log_id);


            LogTable table = SQLCommands.Factory.CheckLogStatus(log_id, Con);
            if (table.errorList.Count > 0)
            {
                foreach (string err in table.errorList)
                {
                    error += err;
                }
            }
            string mistake;
            string other_messages = SQLCommands.Factory.LoadLogMessages(log_id, Con, out mistake);
            error += mistake;


            string status = string.Empty;
            DateTime time = DateTime.MinValue;
            int rows_count = -1;
            string message = string.Empty;
            if (table.Rows.Count > 0)
            {
                if (table.Rows[0][table.CN(LogTable.ColName.status)] != System.DBNull.Value)
                {
                    status = table.Rows[0][table.CN(LogTable.ColName.status)].ToString();
                }
                if (table.Rows[0][table.CN(LogTable.ColName.finish_time)] != System.DBNull.Value)
                {
                    time = Convert.ToDateTime(table.Rows[0][table.CN(LogTable.ColName.finish_time)]);
                }
                if (table.Rows[0][table.CN(LogTable.ColName.num_rows)] != System.DBNull.Value)
                {
                    rows_count = Convert.ToInt32(table.Rows[0][table.CN(LogTable.ColName.num_rows)]);
                }
                if (table.Rows[0][table.CN(LogTable.ColName.message)] != System.DBNull.Value)
                {
                    message = table.Rows[0][table.CN(LogTable.ColName.message)].ToString();
                }
            }
            // A "Finish" status sets the fileDownloadToken cookie to "finished" on the response;
            // otherwise, if this session started the process, the code checks whether it has
            // exited.
            if (status == "Finish")
            {

                System.Web.HttpContext.Current.Response.AppendCookie(new HttpCookie("fileDownloadToken", "finished"));
            }
            else if (System.Web.HttpContext.Current.Session["procId" + log_id.ToString()] != null)
            {
                Process process = System.Web.HttpContext.Current.Session["procId" + log_id.ToString()] as Process;
                // Once the process has exited, Result waits for the stderr task. Any stderr text,
                // then a fixed Russian notice that the process has ended, are appended to error.
                if (process.HasExited)
                {
                    string serr = (System.Web.HttpContext.Current.Session["procErr" + log_id.ToString()] as System.Threading.Tasks.Task<string>).Result;
                    if (serr.Length > 0)
                    {
                        error = error + serr + " ";
                    }
                    error += "Процесс окончен!";
                }
                // While the process is tracked and the log has no finish time, the current server
                // time is reported instead.
                if (time == DateTime.MinValue)
                {
                    time = DateTime.Now;
                }
            }

            return "error=" + error + ";" +
                 "log_id=" + log_id.ToString() + ";" +
                 "status=" + status + ";" +
                 "finish_time=" + time.ToString("dd.MM.yyyy HH:mm:ss") + ";" +
                 "num_rows=" + rows_count + ";" +
                 "message=" + message + ";" +
                 "messages=" + other_messages;

        }
        /// <summary>
        /// Kills the session's worker for this log id if it is still running, then disposes it and
        /// clears both session keys, so a second call reports that no process reference was found.
        /// The raw text id forms the key, so it must match what SaveLog formatted: "042" does not
        /// find "procId42".
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string KillProcess(string txt_log_id)
        {
            string err = string.Empty;
            if (System.Web.HttpContext.Current.Session["procId" + txt_log_id] != null)
            {
                Process process = System.Web.HttpContext.Current.Session["procId" + txt_log_id] as Process;
                if (!process.HasExited)
                {
                    process.Kill();
                    err = "Процесс был остановлен пользователем!";
                }
                else
                {
                    err = "Процесс уже завершился!";
                }
                process.Dispose();
                System.Web.HttpContext.Current.Session["procId" + txt_log_id] = null;
                System.Web.HttpContext.Current.Session["procErr" + txt_log_id] = null;

            }
            else
            {
                err = "Не найдена ссылка на процесс!";
            }

            return "message=" + err + ";" + "finish_time=" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
        }
        /// <summary>
        /// Each argument has "+" turned into "%2b" before URL-decoding with the system default
        /// encoding, so a literal plus survives instead of becoming a space. The reply is "error="
        /// followed by the save error and then the connection error.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string SaveUser(string name, string user, string password)
        {

            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            string error = string.Empty;
            OracleConnection Con = s.Connection(out error);

            string mistake = SQLCommands.Factory.SaveUserAndPassword(System.Web.HttpUtility.UrlDecode(name.Replace("+","%2b"), System.Text.Encoding.Default),
                System.Web.HttpUtility.UrlDecode(user.Replace("+", "%2b"), System.Text.Encoding.Default),
                System.Web.HttpUtility.UrlDecode(password.Replace("+", "%2b"), System.Text.Encoding.Default), Con);

            mistake += error;
            return "error=" + mistake;

        }

        /// <summary>
        /// The client's condition arrives URL-escaped, with the token "quota" standing for an
        /// apostrophe. It is appended after "where" in a count query over dmn_calendar, and the
        /// reply is "error=...;result=..." with connection errors first.
        /// </summary>
        [System.Web.Services.WebMethod]
        public static string CheckDateSelect(string select) {
            string query = "select count(*) as WHAT_DATE_EXPR from dmn_calendar where " + 
                Uri.UnescapeDataString(select.Replace("quota","'"));
            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            string error = string.Empty;
            string connError;
            string result = SQLCommands.Factory.CheckDateSelect(query, s.Connection(out connError), out error);
            return "error=" + connError + error + ";result=" + result;

        }
    }
}
