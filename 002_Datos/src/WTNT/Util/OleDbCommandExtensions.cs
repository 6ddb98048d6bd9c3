/*
 * Builds log text from database commands: the command text together with its parameters, and the
 * table names found after SQL keywords.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class OleDbCommandExtensions
    {
        public static string HumanReadableToString(this DbCommand cmd)
        {
            List<String> s = new List<String>(cmd.Parameters.Count);

            foreach (DbParameter param in cmd.Parameters)
            {
                // A null or DBNull value formats as empty, giving "Nr=" rather than failing.
                s.Add(String.Format("{0}={1}", param.ParameterName, param.Value));
            }
            // For example "'SELECT * FROM Tools WHERE Nr=?' with (@Nr=5, @Name=Drill)". A command
            // without parameters gives only the quoted text.
            if (cmd.Parameters.Count > 0)
            { return String.Format("'{0}' with ({1})", cmd.CommandText, String.Join(", ", s.ToArray())); }
            else
            { return String.Format("'{0}'", cmd.CommandText); }
        }

        /// <summary>
        /// The tables the command names after FROM, JOIN, INTO or UPDATE, e.g. "Tools, Parts" for
        /// "SELECT ... FROM Tools INNER JOIN Parts ...".
        /// </summary>
        public static string AffectedTables(this DbCommand cmd)
        {
            List<String> tables = new List<String>();
            foreach (Match m in Regex.Matches(cmd.CommandText, @"\b(?:FROM|JOIN|INTO|UPDATE)\s+(\[[^\]]+\]|\w+)", RegexOptions.IgnoreCase))
            {
                // Duplicates are dropped only on exact, case-sensitive text, so "Tools", "tools"
                // and "[Tools]" would each be listed.
                if (!tables.Contains(m.Groups[1].Value)) tables.Add(m.Groups[1].Value);
            }
            return String.Join(", ", tables.ToArray());
        }
    }
}
