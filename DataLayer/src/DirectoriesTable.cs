/*
 * Builds a table of distinct directory segments from query results. The first field of each
 * record, when it is a non-empty string, is split into segments that keep their leading separator.
 * Every segment not already present becomes a row with an auto-numbered Id, compared trimmed and
 * case-insensitively through IsExist. Rows therefore build up across records and across loads
 * without duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OracleClient;
using ReadDataFromDB;
using System.Runtime.Serialization;

namespace DataLayer
{
    [Serializable]
    public class DirectoriesTable : BaseTable
    {
        public enum ColName
        {
            Id,
            Directories
        }

        protected DirectoriesTable(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            this.TableName = this.GetType().Name;
        }

        public DirectoriesTable()
        {
            TableName = GetType().Name;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Id), typeof(int));
            Columns[0].AutoIncrementSeed = 0;
            Columns[0].AutoIncrement = true;

            Columns.Add(Enum.GetName(typeof(ColName), ColName.Directories), typeof(string));
            

            PrimaryKey = new DataColumn[] { Columns[0] };

            errorList = new List<string>();
        }

        public DirectoriesTable MLoad()
        {
            return this;
        }

        /// <summary>
        /// Compares trimmed, case-insensitive text against the Directories column; an empty table
        /// gives false.
        /// </summary>
        public bool IsExist(string name)
        {
            bool exists = false;
            foreach (DataRow r in Rows)
            {
                if (r[CN(ColName.Directories)].ToString().Trim().ToUpper() == name.Trim().ToUpper())//ToUpper
                {
                    exists = true;
                    break;
                }

            }
            return exists;
        }


        /// <summary>
        /// Passes the column map and ColName.Id to AddValues.GenerateColumns; the new row is only
        /// handed to the helper and is not added here.
        /// </summary>
        protected override void generateColumns(Dictionary<int, BaseColumn> c)
        {
            DataRow nrow = NewRow();
            AddValues addVal = new AddValues(c, nrow, null);
            addVal.GenerateColumns(this, ColName.Id);
        }

        protected override void loadDataToCellsEvent(Dictionary<int, BaseColumn> c, OracleDataReader reader)
        {
            // Only the first field is read, and null, non-string or empty values add nothing.
            if (reader[0] != DBNull.Value && reader[0] is String && reader[0].ToString().Length > 0)
            {
                // For \\srv\a\b the starts are 0, 5 and 7, closed by the length 9, which gives the
                // segments \\srv, \a and \b.
                List<int> starts = new List<int>();
                string path = reader[0].ToString();
                char separator = '\\';
                // A forward slash anywhere in the path wins, so a mixed path splits only at '/'.
                if (path.Contains('/'))
                    separator = '/';
                char[] chars = path.ToCharArray();

                for (int i = 0; i < chars.Length; i++)
                {
                    char s = chars[i];
                    // Records the start of each segment: the first separator of a run that is
                    // followed by a non-separator, so runs like "\\\\" count once.
                    if (s == separator && i + 1 < chars.Length && chars[i + 1] != separator)
                    {
                        int k = i;
                        while (k > 0 && chars[k - 1] == separator)
                            k--;
                        if (i == 0 || k > 0)
                            starts.Add(k);
                    }
                    // With this step the first segment always starts at 0, whether the path begins
                    // with text or with a run of separators.
                    if (i == 0 && starts.Count == 0)
                        starts.Add(i);
                }
                starts.Add(chars.Length);

                List<string> valuelist = new List<string>();
                for (int i = 0; i < starts.Count; i++)
                {
                    int start = starts[i];
                    // end defaults to the final entry, the path length, so the last start pairs
                    // with itself and yields an empty item that the check below drops.
                    int end = starts[starts.Count - 1];
                    if (i + 1 < starts.Count)
                        end = starts[i + 1];
                    string item = path.Substring(start, end - start);
                    // The duplicate check uses the untrimmed text, but the trimmed text is stored.
                    if (!valuelist.Contains(item) && item != string.Empty)
                        valuelist.Add(item.Trim());
                }

                string column = Enum.GetName(typeof(ColName), ColName.Directories);
                DataRow row;
                foreach (string directory in valuelist)
                {
                    row = NewRow();
                    // A new row is made for each segment but added only when IsExist finds no
                    // match, so a segment already seen in an earlier record or load is skipped.
                    if (!IsExist(directory))
                    {
                        row[column] = directory;
                        Rows.Add(row);
                    }
                }
            }
        }


    }
}
