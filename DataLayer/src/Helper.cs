/*
 * Copies reader field pos-1 into row column pos when the map's column at pos-1, upper-cased,
 * equals name.
 */
using System;
using System.Collections.Generic;
using ReadDataFromDB;
using System.Data.OracleClient;
using System.Data;

namespace DataLayer
{
    public class Helper
    {
        public static void addVal(Dictionary<int, BaseColumn> c, int pos, string name, DataRow nrow, OracleDataReader reader)
        {
            if (c[pos - 1].Name.ToUpper() == name)
                nrow[pos] = reader[pos - 1];
        }
    }
}
