using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

namespace ReadDataFromDB
{
    /// <summary>
    /// Copies the reader's columns into a table row, matching by column name in any case.
    /// </summary>
    public class AddValues
    {
        private readonly Dictionary<int, BaseColumn> c;
        private readonly DataRow row;
        private readonly OracleDataReader reader;

        public AddValues(Dictionary<int, BaseColumn> c, DataRow row, OracleDataReader reader)
        {
            this.c = c;
            this.row = row;
            this.reader = reader;
        }

        /// <summary>
        /// Adds each reader column that the table lacks; the key column stays first.
        /// </summary>
        public void GenerateColumns(DataTable table, Enum keyColumn)
        {
            foreach (BaseColumn col in c.Values)
            {
                if (!table.Columns.Contains(col.Name))
                    table.Columns.Add(col.Name, col.Type);
            }
        }

        /// <summary>
        /// Copies every reader column the table has; the key is left to AutoIncrement.
        /// </summary>
        public void bindValues(Enum keyColumn)
        {
            string key = keyColumn.ToString();
            foreach (KeyValuePair<int, BaseColumn> col in c)
            {
                if (row.Table.Columns.Contains(col.Value.Name) && !string.Equals(col.Value.Name, key, StringComparison.OrdinalIgnoreCase))
                    row[col.Value.Name] = reader[col.Key];
            }
        }

        public void addVal(Enum column)
        {
            string name = column.ToString();
            foreach (KeyValuePair<int, BaseColumn> col in c)
            {
                if (string.Equals(col.Value.Name, name, StringComparison.OrdinalIgnoreCase))
                    row[name] = reader[col.Key];
            }
        }
    }
}
