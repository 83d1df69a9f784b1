// Stand-in for the real loader program, which can't be had here. Started by the site with a run's
// log id: reads the log row's input file, writes each line to its console as it loads it, counts the
// lines into num_rows, adds a message, and finishes the run.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.OracleClient;
using System.IO;
using ReadDataFromDB;

namespace Worker
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int logId = Convert.ToInt32(args[0]);
            OracleConnection con = new OracleConnection(ConfigurationManager.ConnectionStrings["FilesToOracle"].ConnectionString);
            con.Open();
            SQLCommands cmd = new SQLCommands(con);
            string error, errors = string.Empty;

            object file = cmd.ExecScalar("select testingfileinput from load_log where id = :v_log_id", null, out error, With(logId));
            errors += error;
            string message;
            try
            {
                string[] lines = File.ReadAllLines(Convert.ToString(file));
                foreach (string line in lines)
                    Console.WriteLine(line);
                int rows = lines.Length;
                cmd.ExecNonQuery("update load_log set num_rows = :v_num_rows where id = :v_log_id", null, out error,
                    With(logId, SQLCommands.addParam(OracleType.Number, rows, "v_num_rows")));
                errors += error;
                message = "Прочитано строк: " + rows;
            }
            catch (Exception ex)
            {
                message = "Файл не прочитан: " + ex.Message;
            }
            cmd.ExecNonQuery("insert into load_log_messages (mes_id, log_id, mes_time, message) " +
                "values ((select coalesce(max(mes_id), 0) + 1 from load_log_messages), :v_log_id, :v_mes_time, :v_message)", null, out error,
                With(logId, SQLCommands.addParam(OracleType.DateTime, DateTime.Now, "v_mes_time"), SQLCommands.addParam(OracleType.VarChar, message, "v_message")));
            errors += error;
            cmd.ExecNonQuery("update load_log set status = :v_status, finish_time = :v_finish_time where id = :v_log_id", null, out error,
                With(logId, SQLCommands.addParam(OracleType.VarChar, "Finish", "v_status"), SQLCommands.addParam(OracleType.DateTime, DateTime.Now, "v_finish_time")));
            errors += error;
            Console.Error.Write(errors);
            return errors == string.Empty ? 0 : 1;
        }

        private static List<OracleParameter> With(int logId, params OracleParameter[] more)
        {
            List<OracleParameter> list = new List<OracleParameter>(more);
            list.Add(SQLCommands.addParam(OracleType.Number, logId, "v_log_id"));
            return list;
        }
    }
}
