/*
 * Shared helpers for the page's web methods: one loads a table through SQLCommands.Factory and
 * serializes it as XML with its schema, the other flattens one DataRow into semicolon-joined
 * "column=value" pairs.
 */
using System.IO;
using System.Data;
using System.Text;
using DataLayer;

namespace FilesToOracleWeb.Helper
{
    public class Helper
    {

        /// <summary>
        /// Returns null when the load reports an error, so callers test for null and then return
        /// error instead of XML.
        /// </summary>
        public static StringWriter LoadTableToXML(BaseTable table, Storage.Storage s, out string error)
        {
            error = string.Empty;
            SQLCommands.Factory.Load(table, s, out error);
            if (error != string.Empty)
            {
                return null;
            }

            StringWriter stringWriter = new StringWriter();
            table.WriteXml(stringWriter, System.Data.XmlWriteMode.WriteSchema, false);
            return stringWriter;


        }

        /// <summary>
        /// Columns A and B holding 1 and x give "A=1;B=x"; values are not escaped, and a DBNull
        /// value produces an empty text after "=".
        /// </summary>
        public static string ConvertDataRowToJson(DataTable table, DataRow row)
        {
            StringBuilder re = new StringBuilder();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                re.Append(table.Columns[i].ColumnName + "=" + row[i].ToString());

                if (i < table.Columns.Count - 1)
                {
                    re.Append(";");
                }
            }
            return re.ToString();

        }
    }
}
