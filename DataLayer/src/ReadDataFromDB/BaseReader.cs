/*
 * The column map is built once and shared by both events, so its keys are the reader's ordinals 0
 * to FieldCount-1 and a handler reads a cell as reader[key]. The command gets no transaction.
 * Handlers must be subscribed before RunReader is called. An exception from the command or from a
 * handler ends the read early.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;

namespace ReadDataFromDB
{
    public class BaseColumn
    {
        public string Name;
        public Type Type;
    }

    /// <summary>
    /// Runs a query and hands its columns, then each row, to the subscribers.
    /// </summary>
    public class BaseReader
    {
        public delegate void SaveCellsData(Dictionary<int, BaseColumn> c, OracleDataReader reader);
        public delegate void GenerateColumns(Dictionary<int, BaseColumn> c);

        public event SaveCellsData saveCellsEvent;
        public event GenerateColumns generateColumns;

        private readonly OracleConnection con;

        public BaseReader(OracleConnection con, bool isProcedure)
        {
            this.con = con;
        }

        /// <summary>
        /// hasRows tells whether any row was read; an error comes back as text, not thrown.
        /// </summary>
        public void RunReader(string query, List<OracleParameter> parameters, out bool hasRows, out string error)
        {
            hasRows = false;
            error = string.Empty;
            try
            {
                using (OracleCommand cmd = SQLCommands.MakeCommand(con, query, null, parameters))
                using (OracleDataReader reader = cmd.ExecuteReader())
                {
                    Dictionary<int, BaseColumn> c = new Dictionary<int, BaseColumn>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        c[i] = new BaseColumn { Name = reader.GetName(i), Type = reader.GetFieldType(i) };
                    if (generateColumns != null)
                        generateColumns(c);
                    // The reader sits on a row only while saveCellsEvent runs, so handlers must
                    // copy values then; the next Read moves on to the next row.
                    while (reader.Read())
                    {
                        hasRows = true;
                        if (saveCellsEvent != null)
                            saveCellsEvent(c, reader);
                    }
                }
            }
            catch (Exception ex)
            {
                // hasRows keeps any true already set, so a query that fails partway through can
                // report both rows and an error.
                error = ex.Message;
            }
        }
    }
}
