/*
 * Keeps a list of mail addresses and the database operations that link them to names. Loading
 * copies only the MAIL field of each record into a new row with an auto-numbered Id. ValidateMail
 * rewrites each address as HTML label markup, coloured by whether an Active Directory lookup finds
 * it. The check, save and delete methods each take the caller's connection and transaction and
 * report errors through an out string, so a caller can check, store and relate addresses within
 * one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using ReadDataFromDB;
using System.Runtime.Serialization;
using System.Net;


namespace DataLayer
{
    [Serializable]
    public class MailsTable : BaseTable
    {
        public enum ColName
        {
            Id,
            MAIL
        }

        protected MailsTable(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            this.TableName = this.GetType().Name;
        }

        public MailsTable()
        {
            TableName = GetType().Name;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Id), typeof(int));
            Columns[0].AutoIncrementSeed = 0;
            Columns[0].AutoIncrement = true;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.MAIL), typeof(string));
           

            PrimaryKey = new DataColumn[] { Columns[0] };

            errorList = new List<string>();
        }

        /// <summary>
        /// Rewrites every non-null MAIL cell in place with HTML-encoded text inside a label. After
        /// it runs, the cells hold markup instead of bare addresses, so IsExist and any second call
        /// see the wrapped text. An exception stops the loop with earlier rows already rewritten,
        /// and only its message is returned.
        /// </summary>
        public void ValidateMail(string ActiveDirectoryServer, out string error)
        {
            error = string.Empty;
            try
            {
                foreach (DataRow drv in Rows)
                {
                    if (drv[CN(ColName.MAIL)] != DBNull.Value)
                    {
                        if (!ActiveDirectoryHelper.ADHelper.IsExists(drv[CN(ColName.MAIL)].ToString(), ActiveDirectoryServer))
                        {
                            // Addresses that the lookup does not find are marked in red.
                            drv[CN(ColName.MAIL)] = "<label style='color:red'>" + WebUtility.HtmlEncode(drv[CN(ColName.MAIL)].ToString()) + "</label>";
                        }
                        else
                        {
                            // Found addresses are shown in the ordinary text colour, in the same
                            // markup shape.
                            drv[CN(ColName.MAIL)] = "<label style='color:black'>" + WebUtility.HtmlEncode(drv[CN(ColName.MAIL)].ToString()) + "</label>";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
        }

        public MailsTable MLoad()
        {
            return this;
        }

     

        /// <summary>
        /// Compares trimmed, case-insensitive text against MAIL; a DBNull cell compares as empty
        /// text.
        /// </summary>
        public bool IsExist(string name)
        {
            bool exists = false;
            foreach (DataRow r in Rows)
            {
                if (r[CN(ColName.MAIL)].ToString().Trim().ToUpper() == name.Trim().ToUpper())//ToUpper
                {
                    exists = true;
                    break;
                }

            }
            return exists;
        }

        protected override void generateColumns(Dictionary<int, BaseColumn> c)
        {
            DataRow nrow = NewRow();
            AddValues addVal = new AddValues(c, nrow, null);
            addVal.GenerateColumns(this, ColName.Id);
        }

        /// <summary>
        /// Only the MAIL field is bound, through addVal, whereas the other tables bind with
        /// bindValues.
        /// </summary>
        protected override void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader)
        {
            DataRow nrow = NewRow();
            AddValues addVal = new AddValues(c, nrow, reader);
            addVal.addVal(ColName.MAIL);
            Rows.Add(nrow);
        }



        /// <summary>
        /// The address is upper-cased and trimmed before binding, and trans is passed through to
        /// the scalar. The result is true only for a positive count, and errors carry the fixed
        /// prefix.
        /// </summary>
        public bool CheckMail(string mail, OracleConnection con, out string error, string queryCheckMail, OracleTransaction trans)
        {
            error = string.Empty;
            bool ismailexists = false;

            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, mail.ToUpper().Trim(), "mail"));
            

            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);

                object iscontains = cmd.ExecScalar(queryCheckMail, trans, out localError, In_Params);

                if (localError != string.Empty)
                {
                    error += "Ошибка: " + localError + System.Environment.NewLine;
                }
                if (iscontains != null)
                {
                    int existsMail = Convert.ToInt32(iscontains);
                    if (existsMail > 0)
                    {
                        ismailexists = true;
                    }
                }
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }

            return ismailexists;
        }

        /// <summary>
        /// The address is stored trimmed, as CheckMail and SaveMailRelations look it up; database
        /// errors are reported.
        /// </summary>
        public void SaveMail(string mail, OracleConnection con, out string error, string querySaveMail, OracleTransaction trans)
        {
            error = string.Empty;
            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, mail.Trim(), "mail"));
            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);
                cmd.ExecNonQuery(querySaveMail, trans, out localError, In_Params);
                // The statement error is appended without the prefix that CheckMail adds.
                error += localError;
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }
        }

        /// <summary>
        /// The name is upper-cased and trimmed. Statement errors and exception messages are
        /// appended to the out string without a prefix.
        /// </summary>
        public void DeleteMailRelations(string name, OracleConnection con, out string error, string queryDeleteMailRelations, OracleTransaction trans)
        {
            error = string.Empty;
            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, name.ToUpper().Trim(), "name"));
            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);
                cmd.ExecNonQuery(queryDeleteMailRelations, trans, out localError, In_Params);
                error += localError;
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }
        }


        /// <summary>
        /// As with SaveMail, database errors are reported.
        /// </summary>
        public void SaveMailRelations(string mail, string name, OracleConnection con, out string error, string querySaveMailRelations, OracleTransaction trans)
        {
            error = string.Empty;
            List<OracleParameter> In_Params = AddNameAndMailToParam(mail, name);
            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);
                cmd.ExecNonQuery(querySaveMailRelations, trans, out localError, In_Params);
                error += localError;
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }
        }

        /// <summary>
        /// Both values are upper-cased and trimmed, unlike SaveMail, which only trims; for example
        /// " Abc " is bound as "ABC".
        /// </summary>
        private static List<OracleParameter> AddNameAndMailToParam(string mail, string name)
        {
            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, mail.ToUpper().Trim(), "mail"));
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, name.ToUpper().Trim(), "name"));
            return In_Params;
        }
    }
}
