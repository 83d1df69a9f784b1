/*
 * Checks whether a loader's input directory or file pattern exists, running the check under the
 * loader's stored execution account when it has one, and reads an archiver command string from the
 * database. CheckDirFile URL-decodes its arguments into the shared fields path_inp and
 * decode_DirOrFile. It then looks up the account, falling back to configured defaults when the
 * lookup returns neither rows nor errors, and runs checkDirOrFile either impersonated or directly.
 * checkDirOrFile reads only those two fields, so CheckDirFile must set them before calling it.
 * Results are "OK", "Fail", or text starting with "Error: ".
 */
using Impersonalization;
using EncryptDecrypt;
using DataLayer;

using System;
using System.Web;
using System.Data;
using System.Data.OracleClient;
using System.Configuration;

namespace FilesToOracleWeb.Helper
{
    public class CreateOrEdit
    {
        private OracleConnection con;
        private string path_inp;
        private string decode_DirOrFile;

        public CreateOrEdit(OracleConnection Con)
        {
            this.con = Con;
        }

        /// <summary>
        /// Returns "OK" when the target exists, "Fail" when it does not, and "Error: " plus the
        /// exception message when the file system throws; any DirOrFile value other than "Dir" is
        /// treated as a file pattern.
        /// </summary>
        string checkDirOrFile()
        {
            string str = "Fail";

            try
            {
                //если мы выбрали вариант Dir в AspxComboBox
                if (decode_DirOrFile == "Dir")
                {
                    if (System.IO.Directory.Exists(path_inp))
                    {
                        str = "OK";
                    }
                }
                else
                {
                    // The last path segment becomes a search pattern inside its parent directory,
                    // so a path ending in "*.csv" succeeds when at least one matching file sits
                    // directly in that directory, not in a subfolder.
                    string input = System.IO.Path.GetFileName(path_inp);
                    string temp_dir = System.IO.Path.GetDirectoryName(path_inp);

                    string[] files = System.IO.Directory.GetFiles(temp_dir, input,
                        System.IO.SearchOption.TopDirectoryOnly);

                    if (files.Length > 0)
                    {
                        str = "OK";
                    }
                }
            }
            catch (Exception ex)
            {
                str = "Error: " + ex.Message;
            }
            return str;
        }

        public string CheckDirFile(string name, string inputDir, string DirOrFile)
        {
            string str = "Fail";
            bool error_from_try_in_actionsmetod = false;
            string error = string.Empty;

            try
            {
                string decode_name = Uri.UnescapeDataString(name);
                string decode_inputDir = Uri.UnescapeDataString(inputDir);
                path_inp = decode_inputDir;

                decode_DirOrFile = Uri.UnescapeDataString(DirOrFile);
                //если некоторые поля формы не были заполнены 

                if (decode_inputDir.Trim() != string.Empty)
                {
                    // Reached only when the decoded inputDir is not blank; a blank input skips
                    // every check and the method returns "Fail".
                    Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
                    string mistake;
                    LoadersTable table = SQLCommands.Factory.GetExecuteUser(decode_name, s.Connection(out mistake));
                    // Every message in the lookup's errorList is concatenated into error, which at
                    // the end overrides whatever result was computed.
                    foreach (string str_m in table.errorList)
                    {
                        error += str_m;
                    }

                    // A loader with no stored account and no lookup errors gets a synthetic row
                    // holding the configured default user and the default password encrypted, so
                    // the decrypt path below handles both cases the same way.
                    if (table.errorList.Count == 0 && table.Rows.Count == 0)
                    {
                        DataRow defaultUserRow = table.NewRow();
                        defaultUserRow[table.CN(LoadersTable.ColName.EXECUTE_USER)] = ConfigurationManager.AppSettings["DefaultExecuteUser"];
                        defaultUserRow[table.CN(LoadersTable.ColName.execute_password)] = Encryptor.EncryptPassword(ConfigurationManager.AppSettings["DefaultExecutePassword"]);
                        table.Rows.Add(defaultUserRow);
                    }
                    if (error == string.Empty && table.Rows.Count > 0)
                    {
                        object execution_user = table.Rows[0][table.CN(LoadersTable.ColName.EXECUTE_USER)];
                        object execute_password = table.Rows[0][table.CN(LoadersTable.ColName.execute_password)];

                        // If either the user or the password column is DBNull, the check runs
                        // under the web process's own identity instead of impersonating.
                        if (execution_user != System.DBNull.Value && execute_password != System.DBNull.Value)
                        {
                            string user = execution_user.ToString();
                            string pass = execute_password.ToString();
                            string decrypt_password = "";
                            // An empty stored password is passed to impersonation as an empty
                            // string without being decrypted.
                            if (pass != string.Empty)
                            {
                                decrypt_password = Encryptor.DecryptPassword(pass);
                            }

                            str = Impersonate.ImpersonateAction(user, decrypt_password, checkDirOrFile);
                            // Any result that is not one of checkDirOrFile's three shapes is
                            // prefixed with "Error: ", so callers only ever see those shapes.
                            if (str != "OK" && str != "Fail" && !str.StartsWith("Error: "))
                            {
                                str = "Error: " + str;
                            }
                        }
                        else
                        {
                            str = checkDirOrFile();
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // An exception's message is appended to an existing "Error: " result or starts a
                // new one, and the flag is set for the error merge below.
                if (str.StartsWith("Error: "))
                {
                    str = str + ex.Message;
                }
                else
                {
                    str = "Error: " + ex.Message;
                }
                error_from_try_in_actionsmetod = true;
            }
            // Lookup errors replace the result: prefixed with "Error: " normally, but after an
            // exception only with a leading space, so an error text "ORA-1" yields " ORA-1".
            if (error != string.Empty)
            {
                if (error_from_try_in_actionsmetod)
                {
                    str = " " + error;
                }
                else
                {
                    str = "Error: " + error;
                }
            }
            return str;
        }

        /// <summary>
        /// Loads the archiver row by name through the "ArchivatorsTable" query with the
        /// v_archive_name parameter. error collects the connection and load errors, and
        /// archivator_str gets the archivator_string column of the first row, or stays empty when
        /// there is no row or the value is DBNull.
        /// </summary>
        public static void LoadArchiveStr(string archivator, out string error, out string archivator_str)
        {
            LoadersTable table = new LoadersTable();
            table.isAutoColumns = true;

            Storage.Storage s = new Storage.Storage(System.Web.HttpContext.Current.Cache);
            OracleConnection Con = s.Connection(out error);
            SQLCommands.Factory.Load(archivator, "v_archive_name", "ArchivatorsTable", Con, table);
            error += table.GetError();

            archivator_str = string.Empty;
            if (table.Rows.Count > 0)
            {
                if (table.Rows[0][table.CN(LoadersTable.ColName.archivator_string)] != System.DBNull.Value)
                {
                    archivator_str = table.Rows[0][table.CN(LoadersTable.ColName.archivator_string)].ToString();
                }
            }
        }
    }
}
