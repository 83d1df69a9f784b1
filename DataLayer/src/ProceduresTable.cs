/*
 * Keeps a serializable list of procedure names in a table with an auto-incrementing Id key and a
 * procedures text column, and checks names either against the database or against the loaded rows.
 * isExistsProcedure fetches two query texts through Queries.Get, then validateOneProcedure runs
 * the one that matches the name's shape as a scalar count. Failures are not thrown to the caller
 * but collected as messages in errorList. IsExist only scans rows already in the table, which
 * loadDataToCellsEvent fills one row per reader callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Runtime.Serialization;
using ActiveDirectoryHelper;
using ReadDataFromDB;

namespace DataLayer
{
    [Serializable]
    public class ProceduresTable : BaseTable 
    {
        public enum ColName
        {
            Id = 0,
            procedures = 1,
        }

        //поиск процедуры не в пакете
        private const string const_queryPackageStr = "ValidateProcedures1";
        //поиск процедуры в пакете
        private const string const_queryGlobalStr = "ValidateProcedures2";

        protected ProceduresTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            TableName = this.GetType().Name;
        }
           //конструктор
        public ProceduresTable()
        {
            TableName = this.GetType().Name;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Id), typeof(Int32));
            Columns[0].AutoIncrementSeed = 0x0;
            Columns[0].AutoIncrement = true;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.procedures), typeof(String));

            PrimaryKey = new DataColumn[] { Columns[0] };

            errorList = new List<string>();
        }

        /// <summary>
        /// Queries.Get runs before the try, so its exceptions reach the caller; anything thrown
        /// later, such as by a null nameOnSite, is recorded in errorList and the result stays
        /// false.
        /// </summary>
        public bool isExistsProcedure(OracleConnection con, string path, string nameOnSite)
        {
            bool result = false;
            var queryPackage = Queries.Get(ProceduresTable.const_queryPackageStr, path);
            var queryGlobal = Queries.Get(ProceduresTable.const_queryGlobalStr, path);
            try
            {
                var sql = new SQLCommands(con);
                result = validateOneProcedure(queryPackage, queryGlobal, sql, nameOnSite);
            }
            catch (Exception exc)
            {
                errorList.Add(exc.Message);
            }
            return result;
        }

        private bool validateOneProcedure(String queryPackage, String queryGlobal, SQLCommands sql, string nameOnSite)
        {
            bool result = false;
            String errMsg = null;
            List<OracleParameter> parList = new List<OracleParameter>();
            OracleParameter oraPar = new OracleParameter("procName", OracleType.VarChar);
            // The bound procName value is upper-cased and trimmed, so " pkg.proc " is sent as
            // "PKG.PROC".
            oraPar.Value = nameOnSite.ToUpper().Trim();
            parList.Add(oraPar);
            object readResult;
            // A dot in the name selects the query loaded under const_queryPackageStr; a plain name
            // uses the one loaded under const_queryGlobalStr.
            if (nameOnSite.Contains("."))
            {
                readResult = sql.ExecScalar(queryPackage, null, ref errMsg, parList, false);
            }
            else
            {
                readResult = sql.ExecScalar(queryGlobal, null, ref errMsg, parList, false);
            }

            if (errMsg != string.Empty)
            {
                errorList.Add(errMsg);
            }
            // The scalar is read as a count: a null result or a count of 0 gives false, and 1 or
            // more gives true.
            if (readResult != null)
            {
                Int32 count = Convert.ToInt32(readResult);
                if (count > 0)
                {
                    result = true;
                }
            }

            return result;
        }
        
           //обертка для последовательного выполнения методов при использовании ParallelTask

           //загрузка данных в таблицу
        public ProceduresTable MLoad()
        {
            return this;
        }

        public bool IsExist(string name)
        {
            bool result = false;
            // Linear scan that stops at the first match; an empty table gives false.
            foreach (DataRow dataRow in Rows)
            {
                // Matching ignores case and surrounding spaces on both sides; a null name throws
                // here.
                if (dataRow[Enum.GetName(typeof(ColName), ColName.procedures)].ToString().Trim().ToUpper() == name.Trim().ToUpper())
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        // хэлпер
        protected override void generateColumns(Dictionary<int, BaseColumn> c)
        {
            // As elsewhere, this row is never added to Rows and only serves as input to AddValues
            // with no reader.
            var dr = this.NewRow();
            var addVal = new AddValues(c, dr, null);
            addVal.GenerateColumns(this, ColName.Id);
        }

        // хэлпер
        protected override void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader)
        {
            var dr = this.NewRow();
            var addVal = new AddValues(c, dr, reader);
            // Only the procedures cell is bound from the reader; Id comes from the auto-increment
            // column.
            addVal.addVal(ColName.procedures);
            this.Rows.Add(dr);
        }
    }
}
