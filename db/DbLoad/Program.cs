// Loader for the db/ scripts: reads a T-SQL file, splits it on GO lines and runs each batch through
// System.Data.SqlClient, with each Name=Value given as the parameter @Name of the batches that use it.
// Stops at the first failing batch.
// Usage: mono DbLoad.exe "<connection string>" <file.sql> [Name=Value ...]
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DbLoad
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: DbLoad.exe \"<connection string>\" <file.sql> [Name=Value ...]");
                return 2;
            }
            var vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                if (eq > 0) vars[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
            }
            string text = File.ReadAllText(args[1], Encoding.UTF8);

            List<string> batches = Split(text);
            int n = 0;
            using (var conn = new SqlConnection(args[0]))
            {
                conn.Open();
                foreach (string batch in batches)
                {
                    n++;
                    try
                    {
                        using (var cmd = new SqlCommand(batch, conn))
                        {
                            cmd.CommandTimeout = 300;
                            foreach (var v in vars)
                                if (Regex.IsMatch(batch, "@" + v.Key + @"\b", RegexOptions.IgnoreCase))
                                    cmd.Parameters.AddWithValue("@" + v.Key, v.Value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(args[1] + ": batch " + n + " failed: " + e.Message);
                        Console.Error.WriteLine(batch.Length > 400 ? batch.Substring(0, 400) + " ..." : batch);
                        return 1;
                    }
                }
            }
            Console.WriteLine(args[1] + ": " + n + " batches loaded");
            return 0;
        }

        // A batch ends at a line holding only GO (any case); empty batches are skipped.
        static List<string> Split(string text)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                {
                    Add(list, sb);
                    continue;
                }
                sb.Append(line).Append('\n');
            }
            Add(list, sb);
            return list;
        }

        static void Add(List<string> list, StringBuilder sb)
        {
            string s = sb.ToString();
            sb.Clear();
            string code = Regex.Replace(s, @"--[^\n]*", "").Trim();
            if (code.Length > 0) list.Add(s.Trim());
        }
    }
}
