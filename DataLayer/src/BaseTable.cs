/*
 * Serves as the abstract base for DataTable types that are filled from Oracle queries. Each load
 * method creates a BaseReader on the given connection, subscribes the subclass's generateColumns
 * and loadDataToCellsEvent to its events, and runs the query, so subclasses decide how columns and
 * rows are built. Load errors are collected in errorList and joined by GetError. The write path
 * instead returns its error text, and an empty string means success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using ReadDataFromDB;
using System.Runtime.Serialization;

namespace DataLayer
{
    [Serializable]
    public abstract class BaseTable : DataTable
    {
        /// <summary>
        /// This list is not created here; the derived parameterless constructors create it. The
        /// load methods add an entry only when the reader returns non-empty error text.
        /// </summary>
        public List<string> errorList;

        /// <summary>
        /// Both hooks are subscribed to the reader's events in every load method; subclasses turn
        /// the column map and the reader into columns and rows.
        /// </summary>
        protected abstract void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader);
        protected abstract void generateColumns(Dictionary<int, BaseColumn> c);

        /// <summary>
        /// Returns the enum member's name, which the derived tables use as their column names;
        /// CN(MailsTable.ColName.MAIL) gives "MAIL".
        /// </summary>
        public string CN(object elem)
        {
            return Enum.GetName(elem.GetType(), elem);
        }

        protected BaseTable(SerializationInfo info, StreamingContext context) : base(info, context) { this.TableName = GetType().Name; }

        public BaseTable()
        { }

        /// <summary>
        /// The query key is the concrete type's name, so each subclass reads the Queries entry
        /// named after its own class. No parameters are bound.
        /// </summary>
        public void Load(OracleConnection pConStr, string path)
        {
            string query = Queries.Get(GetType().Name, path);
            BaseReader reader = new BaseReader(pConStr, false);
            reader.saveCellsEvent += new BaseReader.SaveCellsData(loadDataToCellsEvent);
            reader.generateColumns += new BaseReader.GenerateColumns(generateColumns);
            string error;
            bool hasRows;
            reader.RunReader(query, null, out hasRows, out error);
            if (!string.IsNullOrEmpty(error))
                errorList.Add(error);
        }

        /// <summary>
        /// Follows the same flow as Load, but uses a named query and the caller's parameters.
        /// </summary>
        public void LoadSpecific(string queryName, List<OracleParameter> paramList, OracleConnection pConStr, string path)
        {
            string query = Queries.Get(queryName, path);
            BaseReader reader = new BaseReader(pConStr, false);
            reader.saveCellsEvent += new BaseReader.SaveCellsData(loadDataToCellsEvent);
            reader.generateColumns += new BaseReader.GenerateColumns(generateColumns);
            string error;
            bool hasRows;
            reader.RunReader(query, paramList, out hasRows, out error);
            if (!string.IsNullOrEmpty(error))
                errorList.Add(error);
        }

        public void LoadSpecificQuery(string query, List<OracleParameter> paramList, OracleConnection pConStr, string path)
        {
            BaseReader reader = new BaseReader(pConStr, false);
            reader.saveCellsEvent += new BaseReader.SaveCellsData(loadDataToCellsEvent);
            reader.generateColumns += new BaseReader.GenerateColumns(generateColumns);
            string error;
            bool hasRows;
            reader.RunReader(query, paramList, out hasRows, out error);
            if (!string.IsNullOrEmpty(error))
                errorList.Add(error);
        }

        public string SaveSpecific(string queryName, List<OracleParameter> paramList, OracleConnection con, string path, OracleTransaction tran = null)
        {
            string error = string.Empty;
            string query = Queries.Get(queryName, path);
            error += execNonQuery(con, query, paramList, tran);

            return error;
        }


        /// <summary>
        /// Runs inside tran when one is given. A reported error gets a fixed prefix and a trailing
        /// newline, while a thrown exception adds only its message. Both come back in the returned
        /// string rather than in errorList.
        /// </summary>
        protected string execNonQuery(OracleConnection con, string query, List<OracleParameter> In_Params,
          OracleTransaction
          tran = null)
        {
            string error = string.Empty;
            string localError;
            try
            {
                SQLCommands cmd = new SQLCommands(con);
                if (tran != null)
                {
                    cmd.ExecNonQuery(query, tran, out localError, In_Params);
                }
                else
                {
                    cmd.ExecNonQuery(query, null, out localError, In_Params);

                }

                if (localError != string.Empty)
                {
                    error += "Ошибка: " + localError + System.Environment.NewLine;
                }
            }
            catch (Exception excp)
            {
                error += excp.Message;
            }
            return error;
        }

        /// <summary>
        /// Concatenates errorList in order without adding a separator; the result is empty when
        /// nothing was recorded.
        /// </summary>
        public string GetError()
        {
            string ret = string.Empty;
            foreach (string err in errorList)
            {
                ret += err;
            }
            return ret;
        }
    }
}
