using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Text.RegularExpressions;

namespace ReadDataFromDB
{
    /// <summary>
    /// Parameters from the page's "name=value;name=value" string.
    /// </summary>
    public static class PrepareParams
    {
        /// <summary>
        /// A parameter for each given name that the query binds as :name; an empty value is NULL.
        /// </summary>
        public static List<OracleParameter> MakeInputParamList(string inputParams, string queryString)
        {
            List<OracleParameter> list = new List<OracleParameter>();
            HashSet<string> bound = new HashSet<string>();
            foreach (Match m in Regex.Matches(queryString, @":(\w+)"))
                bound.Add(m.Groups[1].Value);
            foreach (string pair in inputParams.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    continue;
                string name = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1);
                if (bound.Remove(name))
                    list.Add(SQLCommands.addParam(OracleType.VarChar, value == string.Empty ? null : value, name));
            }
            return list;
        }

        /// <summary>
        /// The value given for name, "" when absent.
        /// </summary>
        public static string getParamFromNamedArray(string inputParams, string name, char separator)
        {
            foreach (string pair in inputParams.Split(separator))
            {
                int eq = pair.IndexOf('=');
                if (eq >= 0 && pair.Substring(0, eq).Trim() == name)
                    return pair.Substring(eq + 1);
            }
            return string.Empty;
        }
    }
}
