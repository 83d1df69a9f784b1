/*
 * Static entry points that move loader definitions, their mail lists, execution credentials and
 * run logs between the web layer and Oracle, looking up every SQL statement by name in one XML
 * query file. Most methods open their connection through the Storage object and pass the row work
 * to DataLayer table classes. They mostly gather connection, query and table errors into returned
 * or out strings. Saving a loader checks that the name exists and who owns it, builds Oracle
 * parameters from a semicolon-separated input string, adds archiver parameters, runs the save or
 * change statement, then rewrites the loader's mail relations in a separate transaction. Logging
 * takes two calls: a Start call inserts a row and returns its id, and a later Finish call with
 * that id updates it.
 */
using DataLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using ReadDataFromDB;
using FilesToOracleWeb.SQLCommands;
using System.Data.OracleClient;
using EncryptDecrypt;

namespace FilesToOracleWeb.SQLCommands
{
    public class Factory
    {
        /// <summary>
        /// Physical path of the XML file from which every Queries.Get and table load call in this
        /// class reads SQL by name; it is built once, at type initialization, from the hosting
        /// environment.
        /// </summary>
        public static readonly string const_Path = HostingEnvironment.ApplicationPhysicalPath + @"\SQLCommands\SQLQueries.xml";
        private const string const_SaveLoader = "SaveLoader";
        private const string const_ChangeLoader = "ChangeLoader";

        /// <summary>
        /// The out error first receives the connection error, then each table error is appended on
        /// its own line; for example, errors A and B give "A", newline, "B", newline after any
        /// connection text.
        /// </summary>
        public static void Load(DataLayer.BaseTable table, Storage.Storage s, out string error)
        {
            error = string.Empty;
            OracleConnection con = s.Connection(out error);
            table.Load(con, const_Path);
            if (table.errorList != null && table.errorList.Count > 0)
            {
                string str = string.Empty;
                foreach (string s1 in table.errorList)
                    str = str + s1 + Environment.NewLine;
                error += str;
            }
        }

        /// <summary>
        /// Same error handling as Load, but only the rows returned by queryName are loaded,
        /// filtered by loaderName bound as v_name.
        /// </summary>
        public static void LoadOneLoader(DataLayer.BaseTable table, string loaderName, string queryName, Storage.Storage s, out string error)
        {
            error = string.Empty;
            OracleConnection con = s.Connection(out error);
            List<OracleParameter> parm = new List<OracleParameter>();
            parm.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, loaderName, "v_name"));
            table.LoadSpecific(queryName, parm, con, const_Path);
            if (table.errorList != null && table.errorList.Count > 0)
            {
                string str = string.Empty;
                foreach (string s1 in table.errorList)
                    str = str + s1 + Environment.NewLine;
                error += str;
            }
        }

        /// <summary>
        /// Replaces the mail list of loader name with the addresses in mails, all inside one
        /// transaction. Existing relations are deleted, each address is inserted into the mail
        /// table only if CheckMail reports it absent, and a relation row is then added for it.
        /// userName is not used here.
        /// </summary>
        public static void SaveMails(string mails, string userName, string name, Storage.Storage s, out string outerror)
        {
            outerror = string.Empty;
            MailsTable table = new MailsTable();
            string allMails = mails;

            // Empty pieces are skipped below, so "a@x;;b@x;" yields two addresses.
            string[] splitMails = allMails.Split(';');
            StringBuilder errors = new StringBuilder();
            string checkMail = Queries.Get("CheckMail", const_Path);
            string saveMail = Queries.Get("SaveMail", const_Path);
            string deleteMailsRelations = Queries.Get("DeleteMailRelations", const_Path);
            string saveMailsRelation = Queries.Get("SaveMailRelations", const_Path);
            string mailError;
            OracleConnection con = s.Connection(out mailError);
            errors.Append(mailError);
            // All deletes and inserts share this transaction, so the old relations stay in place
            // if any later step reports an error.
            OracleTransaction trans = con.BeginTransaction();
            string deleteRelError = null;

            table.DeleteMailRelations(name, con, out deleteRelError, deleteMailsRelations, trans);

            errors.Append(deleteRelError);

            string checkError = null;
            string err = null;
            string err1 = null;

            foreach (string currMail in splitMails)
            {
                if (!string.IsNullOrEmpty(currMail))
                {
                    bool check = table.CheckMail(currMail, con, out checkError, checkMail, trans);

                    errors.Append(checkError);

                    if (!check)
                    {
                        table.SaveMail(currMail, con, out err, saveMail, trans);

                        errors.Append(err);
                    }

                    table.SaveMailRelations(currMail, name, con, out err1, saveMailsRelation, trans);

                    errors.Append(err1);
                }
            }

            outerror = errors.ToString();

            // Commit only when no step, including opening the connection, produced text.
            // StringBuilder.Append ignores null, so a step that leaves its error null counts as
            // success.
            if (string.IsNullOrEmpty(outerror))
            {
                trans.Commit();
            }
            else
            {
                trans.Rollback();
            }

            
        }

        /// <summary>
        /// Appends the archiver parameters to param_list when an archive name is given; an empty
        /// name adds nothing. The custom archive string is bound only when it is non-empty, the
        /// archiver's default string is non-empty, and the two differ. For example, X against a
        /// default of Y is sent as X, while a value equal to the default is sent as null.
        /// </summary>
        private static void saveArchive(string archName, string archStr, List<OracleParameter> param_list, OracleConnection con, out string err)
        {
            err = string.Empty;
            string archiveName = string.Empty;
            string archiveString = string.Empty;
            if (archName != string.Empty)
            {
                archiveName = archName;
                archiveString = archStr;
                string loadError;
                string defaultArchiveString;
                Helper.CreateOrEdit.LoadArchiveStr(archiveName, out loadError, out defaultArchiveString);
                err += loadError;
                if (archiveName != string.Empty)
                {
                    if (archiveString != string.Empty && defaultArchiveString != string.Empty && archiveString != defaultArchiveString)
                    {
                        param_list.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, archiveString, "v_ARCHIVE_STRING_IND"));
                    }
                    else
                    {
                        param_list.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, null, "v_ARCHIVE_STRING_IND"));
                    }

                    // -1 means not found: if the lookup sets no id, v_id_archive is bound as null.
                    int id_archive = -1;
                    string q = Queries.Get("GetArchivatorId", const_Path);
                    List<OracleParameter> param = new List<OracleParameter>();
                    param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, archiveName, "v_archive_name"));
                    DataLayer.LoadersTable.execQueryRetNum(con, ref err, q, ref id_archive, param);
                    if (id_archive != -1)
                    {
                        param_list.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.Number, id_archive, "v_id_archive"));
                    }
                    else
                    {
                        param_list.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.Number, null, "v_id_archive"));
                    }
                }
            }
        }

        /// <summary>
        /// Creates (SaveOrChange "save") or updates ("change") a loader and its mails, and returns
        /// an empty string on success or the collected error text. error starts as the "ERROR: "
        /// prefix, and the final comparison treats anything appended to it as failure.
        /// </summary>
        public static string SaveLoader(string input_params, string userName, string name, Storage.Storage s, string SaveOrChange, string mails)
        {
            string error = "ERROR: ";

            LoadersTable loader = new LoadersTable();
            string checkError;
            // Existence decides the early exits: saving over an existing name, or changing a name
            // that does not exist, returns before anything is written.
            if (loader.isExistsName(s.Connection(out checkError), const_Path, name))
            {
                if (SaveOrChange == "save")
                {
                    error = "ERROR: Загрузчик с таким именем уже существует!" + Environment.NewLine;
                    if (checkError != string.Empty)
                        error += "Ошибка: " + checkError + Environment.NewLine;
                    return error;
                }
            }
            else
            {
                if (SaveOrChange == "change")
                {
                    error = "ERROR: Загрузчик с таким именем отсутсвует!" + Environment.NewLine;
                    if (checkError != string.Empty)
                        error += "Ошибка: "+ checkError + Environment.NewLine;
                    return error;
                }
            }
            

            //задать входные параметры
            string inputParams = Regex.Replace(input_params, "=(undefined|null)(?=;|$)", "=");

            string queryString = string.Empty;

            // Any SaveOrChange value other than "save" uses the ChangeLoader statement.
            if (SaveOrChange == "save") queryString = Queries.Get(const_SaveLoader, const_Path);
            else queryString = Queries.Get(const_ChangeLoader, const_Path);
            // inputParams has "=undefined" and "=null" values blanked, so "a=null;b=5" arrives
            // here as "a=;b=5" and those parameters are built empty.
            List<OracleParameter> param_list = PrepareParams.MakeInputParamList(inputParams, queryString);
            param_list.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, userName, "v_created_user"));

            // The creator is set only on creation, so for a change the v_created_user parameter
            // just added is found and removed again.
            if (SaveOrChange != "save")
            {
                OracleParameter par = null;
                foreach (OracleParameter param in param_list)
                {
                    if (param.ParameterName == "v_created_user")
                    {
                        par = param;
                        break;
                    }
                }
                param_list.Remove(par); //в случае, если сохранение загрузчика - убрать создание загрузчика
            }

            // These values are read by key from the cleaned input string, so blanked values arrive
            // as empty strings.
            string archName = PrepareParams.getParamFromNamedArray(inputParams, "archivNames", ';');
            string archStr = PrepareParams.getParamFromNamedArray(inputParams, "archivator_string", ';');
            string isArchive = PrepareParams.getParamFromNamedArray(inputParams, "isArchive", ';');

            string dbError;
            string connError;
            saveArchive(archName, archStr, param_list, s.Connection(out connError), out dbError);
            error += dbError;
            error += connError;

            // An archive flag of Yes without an archiver name is reported but does not stop the
            // save.
            if (archName == string.Empty && isArchive == "Yes")
                error += " Ошибка - не найден архиватор!"; 

            //Вычислить дальнейшие параметры
            DateTime cDate = DateTime.Now;
            // v_created_date is bound for both save and change, using the server's local time.
            param_list.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.DateTime, cDate, "v_created_date"));

            // Ownership is checked only for a change, after the parameters are built and before
            // the statement runs; a mismatch returns without writing the loader.
            if (SaveOrChange == "change")
            {
                bool isRightUser = CheckUser(name, userName, s, ref error, loader);
                if (!isRightUser)
                {
                    error += "ERROR: Этот загрузчик был создан другим пользователем! Вы не можете его изменить!" + Environment.NewLine;
                    return error;
                }
            }

            string loaderError;

            try
            {

                // Exceptions from building or executing the command are caught and appended, so
                // the mail update below still runs.
                ReadDataFromDB.SQLCommands sqlCommand = new ReadDataFromDB.SQLCommands(s.Connection(out loaderError));

                sqlCommand.ExecNonQuery(queryString, null, ref loaderError, param_list, false);

                error += loaderError;
            }
            catch (Exception ex)
            {
                error += ex.Message;
            }
            
            // Mails are saved in their own transaction whether or not the loader statement
            // succeeded.
            SaveMails(mails, userName, name, s, out loaderError);
            if (loaderError != string.Empty)
            {
                error += loaderError;
            }

            // Any text beyond the initial prefix means failure and is returned as is.
            if (error != "ERROR: ")
            {
                return error;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the named loader only when it exists and CheckUser confirms that userName owns
        /// it; otherwise the returned string says why. deleteLoader receives the error gathered so
        /// far, and its return value replaces it.
        /// </summary>
        public static string DeleteLoader(string name, string userName, Storage.Storage s)
        {
            string error = string.Empty;

            LoadersTable loader = new LoadersTable();
            string requestString = Queries.Get("DeleteLoader", const_Path);

            string checkError;
            if (!loader.isExistsName(s.Connection(out checkError), const_Path, name))
            {
                error += "ERROR: Загрузчик с таким именем уже отсутвует!" + Environment.NewLine;
            }
            else
            {
                bool isRightUser = CheckUser(name, userName, s, ref error, loader);
                if (isRightUser)
                {
                    error = loader.deleteLoader(name, s.Connection(out checkError), error, requestString);
                }
                else
                {
                    error += "ERROR: Этот загрузчик был создан другим пользователем! Вы не можете его удалить!" + Environment.NewLine;
                }
            }


            // checkError holds the error from the most recent connection request, which is the
            // delete's request when a delete was attempted.
            if (checkError != string.Empty)
                error += "Ошибка: " + checkError;
            return error;
        }

        /// <summary>
        /// Asks the CheckUserLoader query whether userName owns loader name. Connection and query
        /// errors are appended to error through setErrorMes, and the boolean is returned either
        /// way.
        /// </summary>
        private static bool CheckUser(string name, string userName, Storage.Storage s, ref string error, LoadersTable loader)
        {
            string checkError, outError;
            string requestString = Queries.Get("CheckUserLoader", const_Path);
            bool isRightUser = loader.CheckUserLoader(name, userName, s.Connection(out outError), out checkError, requestString);
            error = setErrorMes(error, checkError, outError);

            return isRightUser;
        }

        /// <summary>
        /// Looks up the loader's id by name; callers treat -1 as not found. Errors go into error
        /// the same way as in CheckUser.
        /// </summary>
        private static int GetLoaderId(string name, Storage.Storage s, ref string error, LoadersTable loader)
        {
            string checkError = null, outError;
            string requestString = Queries.Get("GetLoaderId", const_Path);
            int id = loader.GetLoaderId(name, s.Connection(out outError), out checkError, requestString);
            error = setErrorMes(error, checkError, outError);

            return id;
        }

        /// <summary>
        /// Appends each error that differs from string.Empty as a prefixed line, with the
        /// connection error first.
        /// </summary>
        private static string setErrorMes(string error, string checkError, string outErr)
        {
            if (outErr != string.Empty)
                error += "Ошибка: " + outErr + Environment.NewLine;
            if (checkError != string.Empty)
                error += "Ошибка: " + checkError + Environment.NewLine;

            return error;

        }

        /// <summary>
        /// Writes the run log in two calls: status "Start" inserts a log row and sets log_id and
        /// time, and a later "Finish" with that log_id updates the row. If the loader name has no
        /// id, the method returns early with time left at DateTime.MinValue and log_id unchanged.
        /// Any other status writes nothing. The three TESTING values and the literal "Testing" are
        /// passed straight to LoadersTable.SaveLog.
        /// </summary>
        public static void SaveLog(ref int log_id, out DateTime time, string name, string username, Storage.Storage s, string status, out string error, string TESTINGFILEINPUT, DateTime TESTINGDATEPATH, DateTime TESTINGDATEFILE)
        {
            time = DateTime.MinValue;
            error = string.Empty;
            string outErr = string.Empty;
            
            LoadersTable loader = new LoadersTable();
            int id = GetLoaderId(name, s, ref error, loader);

            if (id == -1)
            {
                error += "ERROR: Загрузчик с таким именем не найден! Возможно он не был сохранен!" + Environment.NewLine;
                return;
            }
            string connError;
            OracleConnection con = s.Connection(out connError);

            error += connError;

            if (status == "Start")
            {
                string queryString = Queries.Get("SaveDataToLog", const_Path);
                error += loader.SaveLog(id, username, con, status, out time, queryString, TESTINGFILEINPUT, TESTINGDATEPATH, TESTINGDATEFILE, "Testing" );

                string selectIdRequest = Queries.Get("GetLogId", const_Path);
                // The new row is found again by loader id, user and the insert time returned by
                // SaveLog, so these must match what was stored.
                log_id = loader.GetLogId(id, username, time, con, out outErr, selectIdRequest);
                error += outErr;
            }

            // Finish is skipped while log_id is still -1, for example after a Start whose lookup
            // failed.
            if (status == "Finish" && log_id != -1)
            {
                string queryString = Queries.Get("UpdateDataToLog", const_Path);
                error += loader.UpdateLog(log_id, out time, con, status, queryString);
            }
        }

        /// <summary>
        /// Returns the table filled by the CheckLogStatus query for one log id. Load errors stay in
        /// the table's errorList for the caller.
        /// </summary>
        public static LogTable CheckLogStatus(int log_id, OracleConnection con)
        {
            LogTable table = new LogTable();
            List<OracleParameter> param = new List<OracleParameter>();
            param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.Number, log_id, "v_log_id"));

            table.LoadSpecific("CheckLogStatus", param, con, const_Path);
            return table;
        }

        /// <summary>
        /// Formats the messages of one log as "dd.MM.yyyy HH:mm:ss : text" entries separated by
        /// &lt;br/&gt; for HTML display, skipping rows whose time or text is null. Table errors are
        /// joined into error without separators.
        /// </summary>
        public static string LoadLogMessages(int log_id, OracleConnection con, out string error)
        {
            error = string.Empty;
            MessageLogTable table = new MessageLogTable();
            List<OracleParameter> param = new List<OracleParameter>();
            param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.Number, log_id, "v_log_id"));

            table.LoadSpecific("LoadLogMessages", param, con, const_Path);
            string messages = string.Empty;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (table.Rows[i][table.CN(MessageLogTable.ColName.mes_time)] != DBNull.Value &&
                    table.Rows[i][table.CN(MessageLogTable.ColName.message)] != DBNull.Value)
                {
                    DateTime date = Convert.ToDateTime(table.Rows[i][table.CN(MessageLogTable.ColName.mes_time)]);
                    messages += date.ToString("dd.MM.yyyy HH:mm:ss") + " : ";
                    messages += table.Rows[i][table.CN(MessageLogTable.ColName.message)].ToString();
                    // The separator depends on the row index, so none is added after the table's
                    // last row.
                    if (i < table.Rows.Count - 1)
                        messages += @"<br/>";
                }
            }

            if (table.errorList.Count > 0)
            {
                foreach (string errorStr in table.errorList)
                {
                    error += errorStr;
                }
            }

            return messages;
        }

        /// <summary>
        /// Stores the execute user and password for loader name through the SaveExecuteUser query.
        /// The password goes through Encryptor.EncryptPassword before it is bound. Errors from
        /// building the parameters and the result of SaveSpecific are joined into the returned
        /// string.
        /// </summary>
        public static string SaveUserAndPassword(string name, string user, string password, OracleConnection con)
        {
            string error = string.Empty;
            LogTable table = new LogTable();
            
            string query = "SaveExecuteUser";

            List<OracleParameter> param = new List<OracleParameter>();
            string encPass = Encryptor.EncryptPassword(password);
            string outError = string.Empty;
            try
            {
                param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, name, "v_name"));
                param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, user, "v_execute_user"));
                param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, encPass, "v_execute_password"));
            }
            catch (Exception ex)
            {
                outError += ex.Message;
            }
            error += outError;
            error += table.SaveSpecific(query, param, con, const_Path, null);
            return error;
        }

        /// <summary>
        /// Loads the execute user data for a loader by name, with isAutoColumns enabled on the
        /// table.
        /// </summary>
        public static LoadersTable GetExecuteUser(string name, OracleConnection con)
        {
            LoadersTable table = new LoadersTable();
            table.isAutoColumns = true;

            List<OracleParameter> param = new List<OracleParameter>();
            param.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, name, "v_name"));
            
            table.LoadSpecific("GetExecuteUser", param, con, const_Path);

            return table;
        }

        /// <summary>
        /// Single-parameter load: binds param as a VarChar named paramName and fills t from
        /// queryName.
        /// </summary>
        public static void Load(string param, string paramName, string queryName, OracleConnection con, DataLayer.BaseTable t)
        {
            List<OracleParameter> p = new List<OracleParameter>();
            p.Add(ReadDataFromDB.SQLCommands.addParam(OracleType.VarChar, param, paramName));
            
            t.LoadSpecific(queryName, p, con, const_Path);
        }

        /// <summary>
        /// Runs the caller-supplied query text directly through LoadSpecificQuery, with no
        /// parameters. On any load error, the table's combined error goes out through error and the
        /// result is empty. Otherwise the result is a Russian label about the number of rows in the
        /// query result, followed by the WHAT_DATE_EXPR value of the loaded table.
        /// </summary>
        public static string CheckDateSelect(string query, OracleConnection con, out string error)
        {
            string selected = string.Empty;
            error = string.Empty;
            LoadersTable table = new LoadersTable();
            table.isAutoColumns = true;
            table.LoadSpecificQuery(query, null, con, const_Path);
            
            if (table.errorList.Count > 0)
            {
                error = table.GetError();
            } else
            {
                selected = "Число строк в результате запроса = " + table.GetValueStr(LoadersTable.ColName.WHAT_DATE_EXPR);
            }

            return selected;
        }
    }
}
