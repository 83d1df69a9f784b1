/*
 * Defines a serializable message log table whose only column set up in code is an
 * auto-incrementing Int32 Id primary key, with values starting at 0. Both overridden hooks pass a
 * column map to AddValues. generateColumns uses a scratch row with no reader. loadDataToCellsEvent
 * builds one row from the current OracleDataReader and appends it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using ReadDataFromDB;
using ActiveDirectoryHelper;
using System.Runtime.Serialization;

namespace DataLayer
{
    [Serializable]
    public class MessageLogTable : BaseTable
    {
        public enum ColName
        {
            Id = 0,
            log_id = 1,
            mes_time = 2,
            message = 3,
            mes_id = 4,
        }

        protected MessageLogTable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Deserialized copies take the runtime type name as TableName, the same as the public
            // constructor does.
            TableName = this.GetType().Name;
        }

        //конструктор
        public MessageLogTable()
        {
            TableName = this.GetType().Name;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Id), typeof(Int32));
            Columns[0].AutoIncrementSeed = 0x0;
            Columns[0].AutoIncrement = true;

            PrimaryKey = new DataColumn[] { Columns[0] };

            errorList = new List<string>();
        }

        //обертка для последовательного выполнения методов при использовании ParallelTask

        //загрузка данных в таблицу
        public MessageLogTable MLoad()
        {
            // Does no loading; it returns the same instance so the call can be chained.
            return this;
        }

        // хэлпер
        protected override void generateColumns(Dictionary<int, BaseColumn> c)
        {
            // This row is never added to Rows; it only serves as input for AddValues.
            var dr = this.NewRow();
            var addVal = new AddValues(c, dr, null);
            addVal.GenerateColumns(this, ColName.Id);
        }

        // хэлпер
        protected override void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader)
        {
            var dr = this.NewRow();
            var addVal = new AddValues(c, dr, reader);
            addVal.GenerateColumns(this, ColName.Id);
            addVal.bindValues(ColName.Id);
            this.Rows.Add(dr);
        }
    }
}
