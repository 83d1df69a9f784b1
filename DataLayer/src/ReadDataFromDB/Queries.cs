/*
 * The query texts live in static fields shared by every caller. Get loads the file on first use,
 * and again whenever it is asked for a path other than the last one loaded, so switching between
 * two paths re-reads the file on each switch.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ReadDataFromDB
{
    /// <summary>
    /// Named query texts from the XML file: &lt;Queries&gt;&lt;Query name="..."&gt;text&lt;/Query&gt;...
    /// </summary>
    public static class Queries
    {
        private static Dictionary<string, string> queries;
        private static string loadedPath;

        /// <summary>
        /// Reads the file again; returns "" or the error text.
        /// </summary>
        public static string Init(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                Dictionary<string, string> read = new Dictionary<string, string>();
                // Only direct children named Query count; if a name repeats, its last text wins.
                foreach (XmlElement q in doc.DocumentElement.SelectNodes("Query"))
                    read[q.GetAttribute("name")] = q.InnerText.Trim();
                // The dictionary and path are replaced only after the whole file has been read, so
                // a failed Init leaves the previous set in use.
                queries = read;
                loadedPath = path;
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string Get(string name, string path)
        {
            if (queries == null || loadedPath != path)
            {
                string error = Init(path);
                if (error != string.Empty)
                    throw new InvalidOperationException(error);
            }
            string query;
            if (!queries.TryGetValue(name, out query))
                throw new KeyNotFoundException("Query " + name + " is not in " + path);
            return query;
        }
    }
}
