/*
 * Command-line entry point that runs the template generator over a configuration file and writes
 * the combined result to an output file. Two helpers run SQL commands and return either a
 * DataTable or the first column as text.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Data.SqlClient;

namespace FileGenerator
{
    class Program
    {
        static void Main(string[] args)
        {
            // By default, both files are resolved against the current working directory, not the
            // executable's folder.
            string fileInput = Path.Combine(Environment.CurrentDirectory, "Config.txt");
            string fileOutput = Path.Combine(Environment.CurrentDirectory, "Output.txt");
            char[] splitor = new char[] { '|' };
            // The first argument replaces the input path and the second replaces the output path;
            // either can be given without the other only in that order.
            if (args.Length > 0)
                fileInput = args[0];
            if (args.Length > 1)
                fileOutput = args[1];

            BIMLFileGenerator _Generator = new BIMLFileGenerator();
            var result = _Generator.NormlizeFile(fileInput, splitor);
            // Replaces any existing output file with the generated text.
            File.WriteAllText(fileOutput, result);
        }

        /// <summary>
        /// The connection is never opened explicitly; SqlDataAdapter.Fill opens a closed connection
        /// and closes it again, and the using block disposes it afterwards.
        /// </summary>
        public static DataTable GetDataTable(string connectionString, string commandText, params SqlParameter[] parms)
        {
            using (SqlConnection cnn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandText = commandText;
                if (parms != null) cmd.Parameters.AddRange(parms);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }
        }
        public string GetData(string cmdText, string connStr)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cnn = new SqlConnection(connStr))
            {
                cnn.Open();
                SqlCommand cmd = new SqlCommand(cmdText, cnn);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
            }

            // Joins the first column of every row, each followed by a line break; rows "a" and "b"
            // give "a", newline, "b", newline, and an empty result set gives "".
            return dt.Rows.Cast<DataRow>().Aggregate("", (current, row) => current + (row[0] + Environment.NewLine));
        }
    }
}
