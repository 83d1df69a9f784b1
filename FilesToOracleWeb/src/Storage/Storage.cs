/*
 * A connection is created from the FilesToOracle connection string only when the cache holds none
 * under the fixed key, and it is opened whenever its state is not Open. If it can't be created,
 * the caller gets null; if Open fails, it gets the unopened connection, with the message in error.
 * An entry the cache drops is simply recreated on the next call.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Web.Caching;

namespace FilesToOracleWeb.Storage
{
    /// <summary>
    /// The open connection of the site, kept in the cache for later requests.
    /// </summary>
    public class Storage
    {
        private const string const_Key = "OracleConnection";
        private readonly Cache cache;

        public Storage(Cache cache)
        {
            this.cache = cache;
        }

        public OracleConnection Connection(out string error)
        {
            error = string.Empty;
            OracleConnection con = cache[const_Key] as OracleConnection;
            try
            {
                if (con == null)
                {
                    con = new OracleConnection(ConfigurationManager.ConnectionStrings["FilesToOracle"].ConnectionString);
                    cache.Insert(const_Key, con);
                }
                if (con.State != ConnectionState.Open)
                    con.Open();
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return con;
        }
    }
}
