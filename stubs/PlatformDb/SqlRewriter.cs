// Part of the platform database stand-in: rewrites the few SQL Server idioms of the DAL's SQL text that SQLite lacks. A short list of replacements, no parser.
using System;
using System.Text.RegularExpressions;

namespace PlatformDb
{
    internal static class SqlRewriter
    {
        private static readonly string[,] Replacements =
        {
            { @"(?i)\s*\bwith\s*\(\s*nolock\s*\)|\(\s*nolock\s*\)", " " },
            { @"(?i)(\[?\w+\]?\.)?\[?\bdbo\]?\.", "" },
            { @"(?i)@@identity|\bscope_identity\s*\(\s*\)", "last_insert_rowid()" },
            { @"(?i)\bdateadd\s*\(\s*day\s*,\s*(-?\d+)\s*,\s*getdate\s*\(\s*\)\s*\)", "datetime('now','localtime','$1 days')" },
            { @"(?i)\bgetdate\s*\(\s*\)", "datetime('now','localtime')" },
            { @"'([^']*)'\s*\+\s*", "'$1' || " },
            { @"(?i)(\bselect\s+(?:top\s*(?:\(\s*@?\w+\s*\)|\d+)\s+)?)(\w+)\s*=\s*(\w+\s*\(\s*\)\s*over\s*\([^)]*\))", "$1$3 AS $2" },
        };

        private static readonly Regex Top = new Regex(@"(?i)\btop\s*(?:\(\s*(@?\w+)\s*\)|(\d+))\s*");

        private static readonly Regex Union = new Regex(@"\G(?i)\s+union\b");

        public static string Rewrite(string sql)
        {
            // The patterns run over the whole text, string literals included, so a literal holding
            // getdate() or (nolock) is changed too, which SQL Server would leave as written.
            for (int i = 0; i < Replacements.GetLength(0); i++)
            {
                sql = Regex.Replace(sql, Replacements[i, 0], Replacements[i, 1]);
            }
            Match top;
            while ((top = Top.Match(sql)).Success)
            {
                int end = top.Index + top.Length;
                for (int depth = 0; end < sql.Length && !(depth == 0 && (sql[end] == ')' || sql[end] == ';' || Union.IsMatch(sql, end))); end++)
                {
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                }
                string limit = top.Groups[1].Success ? top.Groups[1].Value : top.Groups[2].Value;
                string select = sql.Substring(top.Index + top.Length, end - top.Index - top.Length) + " LIMIT " + limit + " ";
                int start = top.Index;
                if (Union.IsMatch(sql, end))
                {
                    // A TOP limits only its own SELECT; SQLite takes a LIMIT before UNION only inside a subquery.
                    start = sql.LastIndexOf("select", top.Index, StringComparison.OrdinalIgnoreCase);
                    select = "SELECT * FROM (" + sql.Substring(start, top.Index - start) + select + ")";
                }
                sql = sql.Substring(0, start) + select + sql.Substring(end);
            }
            return sql;
        }
    }
}
