using System.DirectoryServices;
using System.Text;

namespace ActiveDirectoryHelper
{
    public class ADHelper
    {
        /// <summary>
        /// True when the directory at server ("host:port/dc=...") holds an entry with this mail.
        /// </summary>
        public static bool IsExists(string mail, string server)
        {
            using (DirectoryEntry root = new DirectoryEntry("LDAP://" + server))
            using (DirectorySearcher searcher = new DirectorySearcher(root, "(mail=" + Escape(mail.Trim()) + ")"))
            {
                return searcher.FindOne() != null;
            }
        }

        // RFC 4515 escaping of a filter value.
        private static string Escape(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '\\' || ch == '*' || ch == '(' || ch == ')' || ch == '\0')
                    sb.Append('\\').Append(((int)ch).ToString("x2"));
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }
    }
}
