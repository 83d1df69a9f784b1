/*
 * Holds log records loaded from Oracle. The constructor defines only the auto-numbered Id key. For
 * every record, loading calls AddValues.GenerateColumns and then bindValues with ColName.Id before
 * the row is added. In LoadersTable, by contrast, that GenerateColumns call depends on
 * isAutoColumns.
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
    public class LogTable : BaseTable
    {
        /// <summary>
        /// These names serve as column names through CN, but the constructor creates a column for
        /// Id only.
        /// </summary>
        public enum ColName
        {
            Id,
            status,
            name_id,
            num_rows,
            message,
            user_name,
            testingfileinput,
            testingdatepath,
            testingdatefile,
            finish_time,
            start_time
        }

        protected LogTable(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            this.TableName = this.GetType().Name;
        }

        public LogTable()
        {
            TableName = GetType().Name;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Id), typeof(int));
            Columns[0].AutoIncrementSeed = 0;
            Columns[0].AutoIncrement = true;


            PrimaryKey = new DataColumn[] { Columns[0] };

            errorList = new List<string>();
        }

        public LogTable MLoad()
        {
            return this;
        }


        protected override void generateColumns(Dictionary<int, BaseColumn> c)
        {
            DataRow nrow = NewRow();
            AddValues addVal = new AddValues(c, nrow, null);
            addVal.GenerateColumns(this, ColName.Id);
        }

        protected override void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader)
        {
            DataRow nrow = NewRow();
            AddValues addVal = new AddValues(c, nrow, reader);
            // This runs for every record, not only the first one, and always before the values are
            // bound.
            addVal.GenerateColumns(this, ColName.Id);

            addVal.bindValues(ColName.Id);

            Rows.Add(nrow);
        }


    }
}
