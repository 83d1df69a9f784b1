/*
 * Holds loader definitions read from Oracle and carries the database operations for loaders. Rows
 * are filled by AddValues from each record, with CREATED_DATE also rendered as text. The other
 * methods run scalar lookups (name checks, loader and log ids, ownership) and statements (delete,
 * log insert and log update) on a connection the caller supplies. Depending on the method, errors
 * are reported through errorList, a returned string or an out parameter. Lookups upper-case and
 * trim loader names, but deleteLoader binds its name unchanged.
 */
using System;
using System.Collections.Generic;
using ReadDataFromDB;
using System.Data.OracleClient;
using System.Data;
using System.Runtime.Serialization;

namespace DataLayer
{
    [Serializable]
    public class LoadersTable : BaseTable
    {
        /// <summary>
        /// Member names double as column names through CN. Only Id through CREATED_DATE_STR are
        /// added by the constructor, so reading any other member through CN throws unless a column
        /// of that name was added later.
        /// </summary>
        public enum ColName
        {
            Id,
            Name,
            Path,
            EXECUTE_USER,
            CREATED_DATE,
            CREATED_DATE_STR,

            archivator,
            archivator_string,
            procedures,
            isactive,
            dir_templatedate1,
            dir_templatetextbetweend1d2,
            dir_templatedate2,
            dir_templatetextbetweend2d3,
            dir_templatedate3,
            txtdestfile,
            file_templatedate1,
            file_templatetextbetweend1d2,
            file_templatedate2,
            file_templatetextbetweend2d3,
            file_templatedate3,
            isarchive,
            schedlselect,
            send_teschedl_hours,
            send_teschedl_minutes,
            schedlWeek,
            schedlMonthWorkDay,
            schedlMonthDay,
            stInterval_hours,
            stInterval_minutes,
            selfiletype,
            WHAT_DATE,
            NAME_ID,
            execute_password,
            finish_time,
            start_time,
            WHAT_DATE_EXPR
        }

        /// <summary>
        /// When true, every loaded record calls AddValues.GenerateColumns before its values are
        /// bound; the default false uses only the columns already present.
        /// </summary>
        public bool isAutoColumns = false;

        protected LoadersTable(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            this.TableName = this.GetType().Name;
        }

        /// <summary>
        /// Id is an auto-incrementing primary key seeded at 0; the five other columns are the fixed
        /// set this constructor defines.
        /// </summary>
        public LoadersTable()
        {
            TableName = GetType().Name;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Id), typeof(int));
            Columns[0].AutoIncrementSeed = 0;
            Columns[0].AutoIncrement = true;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Name), typeof(string));

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Path), typeof(string));
            Columns.Add(Enum.GetName(typeof(ColName), ColName.EXECUTE_USER), typeof(string));
            Columns.Add(Enum.GetName(typeof(ColName), ColName.CREATED_DATE), typeof(DateTime));
            Columns.Add(Enum.GetName(typeof(ColName), ColName.CREATED_DATE_STR), typeof(string));

            PrimaryKey = new DataColumn[] { Columns[0] };
            errorList = new List<string>();
        }

        public LoadersTable MLoad()
        {
            return this;
        }

        /// <summary>
        /// Uses the same trimmed, case-insensitive match as the other tables, here against Name.
        /// </summary>
        public bool IsExist(string name)
        {
            bool exists = false;
            foreach (DataRow r in Rows)
            {
                if (r[CN(ColName.Name)].ToString().Trim().ToUpper() == name.Trim().ToUpper())//ToUpper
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
        /// Each record becomes one new row. Values are bound through AddValues with ColName.Id, and
        /// CREATED_DATE_STR is filled in afterwards.
        /// </summary>
        protected override void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader)
        {
            DataRow nrow = NewRow();
            AddValues addVal = new AddValues(c, nrow, reader);
            if (isAutoColumns)
                addVal.GenerateColumns(this, ColName.Id);
            addVal.bindValues(ColName.Id);
            // A non-null CREATED_DATE becomes text as two-digit day, month and year, then 24-hour
            // hours and minutes; a null date leaves the string column null.
            if (nrow[CN(ColName.CREATED_DATE)] != DBNull.Value)
                nrow[CN(ColName.CREATED_DATE_STR)] = ((DateTime)nrow[CN(ColName.CREATED_DATE)]).ToString("dd.MM.yy HH:mm");
            Rows.Add(nrow);
        }

        /// <summary>
        /// This is the Queries key for the name check, whose scalar result is read as a count.
        /// </summary>
        private const string const_ValidNames = "ValidateLoaderNames";
        /// <summary>
        /// Returns true only when the scalar converts to a positive number. A null result, zero or
        /// any failure gives false, and errors go to errorList rather than to an out parameter.
        /// </summary>
        public bool isExistsName(OracleConnection con, string path, string nameOnSite)
        {

            string query = Queries.Get(const_ValidNames, path);
            bool isexistsname = false;

            try
            {
                SQLCommands cmd = new SQLCommands(con);

                List<OracleParameter> In_Params = new List<OracleParameter>();
                OracleParameter param = new OracleParameter("loaderName", OracleType.VarChar);
                // The name is bound upper-cased and trimmed, so " my loader " is sent as "MY
                // LOADER".
                param.Value = nameOnSite.ToUpper().Trim();
                In_Params.Add(param);
                string localError;
                object iscontains = cmd.ExecScalar(query, null, out localError, In_Params);
                if (localError != string.Empty)
                    errorList.Add(localError);
                if (iscontains != null)
                {
                    int count = Convert.ToInt32(iscontains);
                    if (count > 0)
                    {
                        isexistsname = true;
                    }
                }

              
            }
            catch (Exception excp)
            {
                errorList.Add(excp.Message);
            }

            return isexistsname;
        }

        /// <summary>
        /// Binds only name_id and start_time. The result stays -1 unless execQueryRetNum receives a
        /// positive value, and errors return in the out string.
        /// </summary>
        public int GetLogId(int name_id, string username, DateTime start_time, OracleConnection con, out string error, string querLogId)
        {
            error = string.Empty;
            int m_log_id = -1;

            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.Number, name_id, "v_name_id"));
            In_Params.Add(SQLCommands.addParam(OracleType.DateTime, start_time, "v_start_time"));
            execQueryRetNum(con, ref error, querLogId, ref m_log_id, In_Params);

            return m_log_id;
        }

        /// <summary>
        /// The name is upper-cased and trimmed before binding. A result of -1 means no positive id
        /// came back or the call failed.
        /// </summary>
        public int GetLoaderId(string name, OracleConnection con, out string error, string queryGetLoaderId )
        {
            error = string.Empty;
            int v_id = -1;

            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, name.ToUpper().Trim(), "v_name"));
            execQueryRetNum(con, ref error, queryGetLoaderId, ref v_id, In_Params);

            return v_id;
        }

        /// <summary>
        /// Writes ret only when the scalar converts to a value above zero, so callers preset it
        /// (both callers here use -1) to recognise "not found". Reported errors get the fixed
        /// prefix and a newline. Exceptions, including a failed conversion, append their message.
        /// The error text is appended to, not replaced.
        /// </summary>
        public static void execQueryRetNum(OracleConnection con, ref string error, string query, ref int ret, List<OracleParameter> In_Params) 
        {
            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);
                object iscontains = cmd.ExecScalar(query, null, out localError, In_Params);

                if (localError != string.Empty)
                {
                    error += "Ошибка: " + localError + System.Environment.NewLine;
                }
                if (iscontains != null)
                {
                    int v_id = Convert.ToInt32(iscontains);
                    if (v_id > 0)
                    {
                        ret =  v_id;
                    }
                }
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }
        }

        /// <summary>
        /// Returns true when the scalar count for this loader and user is positive. Both values are
        /// upper-cased and trimmed and bound as delName and curUser, and errors carry the fixed
        /// prefix.
        /// </summary>
        public bool CheckUserLoader(string name, string user, OracleConnection con, out string error, string queryCheckUserLoader)
        {
            error = string.Empty;
            bool isloaderbyuser = false;

            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, name.ToUpper().Trim(), "delName"));
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, user.ToUpper().Trim(), "curUser"));

            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);

                object iscontains = cmd.ExecScalar(queryCheckUserLoader, null, out localError, In_Params);

                if (localError != string.Empty)
                {
                    error += "Ошибка: " + localError + System.Environment.NewLine;
                }
                if (iscontains != null)
                {
                    int count = Convert.ToInt32(iscontains);
                    if (count > 0)
                    {
                        isloaderbyuser = true;
                    }
                }
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }

            return isloaderbyuser;
        }

        /// <summary>
        /// Unlike the lookups, this binds the name exactly as given. The incoming error text is
        /// kept and any new error is appended to it, and the statement runs without a transaction.
        /// </summary>
        public string deleteLoader(string name, OracleConnection con, string error, string queryDeleteLoader)
        {
            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, name, "delName"));
            error += execNonQuery(con, queryDeleteLoader, In_Params);
            return error;
        }

        /// <summary>
        /// Binds eight values and runs querySaveLog without a transaction; any errors come back in
        /// the returned string.
        /// </summary>
        public string SaveLog(int id, string username, OracleConnection con, string status, 
            out DateTime start_time, string querySaveLog,
            string TESTINGFILEINPUT, DateTime TESTINGDATEPATH, DateTime TESTINGDATEFILE, string v_message)
        {
            string error = string.Empty;
            List<OracleParameter> In_Params = new List<OracleParameter>();
            // The start time is taken once, then both bound and returned. The caller therefore
            // holds the exact value written, and GetLogId binds it under the same v_start_time
            // name together with v_name_id.
            start_time = DateTime.Now;
            In_Params.Add(SQLCommands.addParam(OracleType.Number, id, "v_name_id"));
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, v_message, "v_message"));
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, status, "v_status"));
            In_Params.Add(SQLCommands.addParam(OracleType.DateTime, start_time, "v_start_time"));
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, username, "v_USER_NAME"));

            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, TESTINGFILEINPUT, "v_TESTINGFILEINPUT"));
            In_Params.Add(SQLCommands.addParam(OracleType.DateTime, TESTINGDATEPATH, "v_TESTINGDATEPATH"));
            In_Params.Add(SQLCommands.addParam(OracleType.DateTime, TESTINGDATEFILE, "v_TESTINGDATEFILE"));
            error += execNonQuery(con, querySaveLog, In_Params);
            
            return error;
        }

        public string UpdateLog(int log_id, out DateTime finish_time, OracleConnection con, string status, string queryUpdateLog)
        {
            string error = string.Empty;
            List<OracleParameter> In_Params = new List<OracleParameter>();
            In_Params.Add(SQLCommands.addParam(OracleType.Number, log_id, "v_log_id"));
            In_Params.Add(SQLCommands.addParam(OracleType.VarChar, status, "v_status"));
            // The finish time is taken at this point, bound and handed back, so the caller holds
            // the same value that was sent.
            finish_time = DateTime.Now;
            In_Params.Add(SQLCommands.addParam(OracleType.DateTime, finish_time, "v_finish_time"));

            error += execNonQuery(con, queryUpdateLog, In_Params);
            
            return error;
        }

        /// <summary>
        /// Reads the first row only; returns an empty string when there are no rows or the cell is
        /// DBNull.
        /// </summary>
        public string GetValueStr(ColName colname)
        {
            string v = string.Empty;
            if (Rows.Count > 0)
            {
                var o = Rows[0][CN(colname)];
                if (o != DBNull.Value)
                    v = o.ToString();
            }
            return v;
        }

        /// <summary>
        /// The row count checked belongs to this table, not to the row's own table, so an empty
        /// table returns an empty string even when the given row holds a value.
        /// </summary>
        public string GetValueStrAnyRow(ColName colname, DataRow row)
        {
            string v = string.Empty;
            if (Rows.Count > 0)
            {
                var o = row[CN(colname)];
                if (o != DBNull.Value)
                    v = o.ToString();
            }
            return v;
        }

        /// <summary>
        /// No row count is checked here. DBNull gives DateTime.MinValue, and any other value goes
        /// through Convert.ToDateTime.
        /// </summary>
        public DateTime GetValueDateTimeAnyRow(ColName colname, DataRow r)
        {
            DateTime v = DateTime.MinValue;
            var o = r[CN(colname)];
            if (o != DBNull.Value)
                v = Convert.ToDateTime(o);
            return v;
        }

        /// <summary>
        /// Works like GetValueDateTimeAnyRow on the first row, and returns DateTime.MinValue when
        /// the table is empty or the cell is DBNull.
        /// </summary>
        public DateTime GetValueDateTime(ColName colname)
        {
            DateTime v = DateTime.MinValue;
            if (Rows.Count > 0)
            {
                var o = Rows[0][CN(colname)];
                if (o != DBNull.Value)
                    v = Convert.ToDateTime(o);
            }
            return v;
        }

    }
}
