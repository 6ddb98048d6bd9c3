using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util
{
    [ComVisible(false)]
    public static class OleDbCommandExtensions
    {
        /// <summary>
        /// Builds a log line such as 'SELECT ...' with (p1=5, p2=x). A null parameter value prints
        /// as nothing after "=", and with no parameters only the quoted text is returned.
        /// </summary>
        public static string HumanReadableToString(this OleDbCommand cmd)
        {
            List<String> s = new List<String>(cmd.Parameters.Count);

            foreach (OleDbParameter param in cmd.Parameters)
            {
                s.Add(String.Format("{0}={1}", param.ParameterName, param.Value));
            }
            if (cmd.Parameters.Count > 0)
            { return String.Format("'{0}' with ({1})", cmd.CommandText, String.Join(", ", s.ToArray())); }
            else
            { return String.Format("'{0}'", cmd.CommandText); }
        }
    }
}
