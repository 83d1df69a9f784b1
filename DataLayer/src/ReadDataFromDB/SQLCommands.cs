/*
 * Every statement goes through MakeCommand, which attaches the optional transaction and parameter
 * list. A caught exception yields a fixed result, -1 or null, alongside the message. MakeCommand
 * and addParam are static, so BaseReader and PrepareParams build commands and parameters the same
 * way without an instance.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;

namespace ReadDataFromDB
{
    /// <summary>
    /// Runs statements on the connection; errors come back as text, "" when none.
    /// </summary>
    public class SQLCommands
    {
        private readonly OracleConnection con;

        public SQLCommands(OracleConnection con)
        {
            this.con = con;
        }

        internal static OracleCommand MakeCommand(OracleConnection con, string query, OracleTransaction tran, List<OracleParameter> parameters)
        {
            OracleCommand cmd = new OracleCommand(query, con);
            cmd.Transaction = tran;
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        public static OracleParameter addParam(OracleType type, object value, string name)
        {
            OracleParameter param = new OracleParameter(name, type);
            // A null value binds as SQL NULL; PrepareParams turns an empty page value into null to
            // get this.
            param.Value = value ?? DBNull.Value;
            return param;
        }

        public int ExecNonQuery(string query, OracleTransaction tran, out string error, List<OracleParameter> parameters)
        {
            error = string.Empty;
            try
            {
                using (OracleCommand cmd = MakeCommand(con, query, tran, parameters))
                    return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                error = ex.Message;
                // -1 marks failure here; callers should tell failure apart by error being
                // non-empty.
                return -1;
            }
        }

        public int ExecNonQuery(string query, OracleTransaction tran, ref string error, List<OracleParameter> parameters, bool isProcedure)
        {
            // Whatever text error held on entry is overwritten, not appended to.
            return ExecNonQuery(query, tran, out error, parameters);
        }

        /// <summary>
        /// A NULL result comes back as null.
        /// </summary>
        public object ExecScalar(string query, OracleTransaction tran, out string error, List<OracleParameter> parameters)
        {
            error = string.Empty;
            try
            {
                using (OracleCommand cmd = MakeCommand(con, query, tran, parameters))
                {
                    object result = cmd.ExecuteScalar();
                    // null can thus mean a NULL value, no row at all (ExecuteScalar gives null
                    // then), or a failure; only error separates the last case.
                    return result == DBNull.Value ? null : result;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return null;
            }
        }

        public object ExecScalar(string query, OracleTransaction tran, ref string error, List<OracleParameter> parameters, bool isProcedure)
        {
            return ExecScalar(query, tran, out error, parameters);
        }
    }
}
