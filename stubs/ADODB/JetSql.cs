// Stand-in for the Jet database engine's SQL dialect (msjet40): turns the Jet SQL the code sends into SQLite SQL,
// and gives SQLite the few Jet functions the code's queries call. Used by the OleDb (stubs/Jet), ADODB and ADOX stand-ins.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ADODB
{
	public static class JetSql
	{
		/// <summary>
		/// Jet -> SQLite: TOP n -> LIMIT n, DELETE * / DELETE t.* -> DELETE, DISTINCTROW -> DISTINCT, &amp; -> ||, [a]![b] -> [a].[b],
		/// #date# -> 'yyyy-MM-dd HH:mm:ss', "text" -> 'text', [SELECT ...]. AS x -> (SELECT ...) AS x, IsNull( and Left( (SQLite
		/// keywords) -> Jet_IsNull( / Jet_Left(, a + b of names -> Jet_Plus(a, b), UPDATE of a join -> UPDATE with subqueries,
		/// @@IDENTITY -> last_insert_rowid().
		/// Every parameter marker (? or @name) binds by position, as Jet binds them: each becomes ?, and markers says which
		/// parameter each ? takes. table maps a link name to the table it stands for (null: not a link).
		/// </summary>
		public static string Translate(string sql, Func<string, string> table, out List<int> markers)
		{
			markers = new List<int>();
			int next = 0;
			return Translate(UpdateOfJoin(sql ?? ""), table, markers, ref next);
		}

		static string Translate(string sql, Func<string, string> table, List<int> markers, ref int next)
		{
			sql = PlusOfNames.Replace(sql, m => m.Value.Contains("'") ? m.Value : "Jet_Plus(" + Regex.Replace(m.Value, @"\s*\+\s*", ", ") + ")");
			var o = new StringBuilder();
			var limits = new Stack<KeyValuePair<int, string>>();   // LIMIT n owed by the SELECT at that paren depth
			int depth = 0, i = 0, n = sql.Length;
			string prev = "";
			while (i < n) {
				char c = sql[i];
				int j;
				if (c == '\'' || c == '"') {
					j = EndOfQuoted(sql, i);
					string s = sql.Substring(i, j - i);
					o.Append(c == '\'' ? s : "'" + s.Substring(1, Math.Max(0, s.Length - 2)).Replace("\"\"", "\"").Replace("'", "''") + "'");
					i = j; continue;
				}
				if (c == '[') {
					j = sql.IndexOf(']', i); if (j < 0) j = n - 1;
					string name = sql.Substring(i + 1, j - i - 1);
					if (name.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase) && j + 1 < n && sql[j + 1] == '.') {
						o.Append('(').Append(Translate(name, table, markers, ref next)).Append(')');
						i = j + 2; continue;
					}
					o.Append(Link(sql, j + 1, name, EndsWith(o, '.') ? null : table(name)) ?? sql.Substring(i, j - i + 1));
					i = j + 1; prev = name; continue;
				}
				if (c == '#' && (j = sql.IndexOf('#', i + 1)) > 0
					&& DateTime.TryParse(sql.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)) {
					o.Append('\'').Append(d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\'');
					i = j + 1; continue;
				}
				if (c == '?' && i + 1 < n && sql[i + 1] == '#' && (j = sql.IndexOf('#', i + 2)) > 0) {   // ?#k#: parameter k (UpdateOfJoin)
					markers.Add(int.Parse(sql.Substring(i + 2, j - i - 2)));
					o.Append('?'); i = j + 1; continue;
				}
				if (string.Compare(sql, i, "@@IDENTITY", 0, 10, StringComparison.OrdinalIgnoreCase) == 0) { o.Append("last_insert_rowid()"); i += 10; continue; }
				if (c == '?' || (c == '@' && i + 1 < n && IsWord(sql[i + 1]))) {
					for (i++; c == '@' && i < n && IsWord(sql[i]); i++) { }
					markers.Add(next++); o.Append('?'); continue;
				}
				if (c == '&') { o.Append("||"); i++; continue; }
				if (c == '!' && (i + 1 == n || sql[i + 1] != '=')) { o.Append('.'); i++; continue; }
				if (c == '(') depth++;
				if (c == ')' || c == ';') {
					while (limits.Count > 0 && limits.Peek().Key == depth) o.Append(" LIMIT ").Append(limits.Pop().Value);
					if (c == ')') depth--;
				}
				if (IsWord(c)) {
					for (j = i; j < n && IsWord(sql[j]); j++) { }
					string w = sql.Substring(i, j - i);
					int k = j; while (k < n && char.IsWhiteSpace(sql[k])) k++;
					bool call = k < n && sql[k] == '(' && !Is(prev, "INTO");   // a function, not INSERT INTO t (...)
					if (Is(w, "TOP") && (Is(prev, "SELECT") || Is(prev, "DISTINCT") || Is(prev, "DISTINCTROW"))) {
						int e = k; while (e < n && char.IsDigit(sql[e])) e++;
						limits.Push(new KeyValuePair<int, string>(depth, sql.Substring(k, e - k)));
						i = e; prev = w; continue;
					}
					if (Is(w, "DISTINCTROW")) o.Append("DISTINCT");
					else if (call && (Is(w, "IsNull") || Is(w, "Left"))) o.Append("Jet_").Append(w);
					else o.Append(Link(sql, j, w, call || EndsWith(o, '.') ? null : table(w)) ?? w);
					if (Is(w, "DELETE")) {   // DELETE * FROM / DELETE t.* FROM -> DELETE FROM
						var star = Regex.Match(sql.Substring(k), @"^(\[[^\]]*\]\.|\w+\.)?\*");
						if (star.Success) j = k + star.Length;
					}
					i = j; prev = w; continue;
				}
				o.Append(c); i++;
			}
			while (limits.Count > 0) o.Append(" LIMIT ").Append(limits.Pop().Value);
			return o.ToString();
		}

		/// <summary>
		/// A link's name where a table goes: the linked table, named as the link (AS "name") unless an alias follows, so that
		/// name.column and name.* still resolve; a name.qualifier stays as it is.
		/// </summary>
		static string Link(string sql, int at, string name, string target)
		{
			int k = at; while (k < sql.Length && char.IsWhiteSpace(sql[k])) k++;
			if (target == null || (k < sql.Length && sql[k] == '.')) return null;
			var next = Regex.Match(sql.Substring(k), @"^\w+").Value;
			bool alias = next.Length > 0 && !Regex.IsMatch(next, @"^(WHERE|INNER|LEFT|RIGHT|FULL|CROSS|OUTER|NATURAL|JOIN|ON|GROUP|ORDER|UNION|SET|VALUES|SELECT|HAVING|LIMIT)$", RegexOptions.IgnoreCase);
			return alias ? target : target + " AS \"" + name.Replace("\"", "\"\"") + "\"";
		}

		const string UpdatePattern = @"^\s*UPDATE\s+(?<from>.*\bJOIN\b.*?)\s+SET\s+(?<set>.*?)(?:\s+WHERE\s+(?<where>.*?))?\s*;?\s*$";
		static readonly Regex Marker = new Regex(@"'(?:[^']|'')*'|""(?:[^""]|"""")*""|\[[^\]]*\]|\?|@\w+");

		/// <summary>
		/// Jet's UPDATE of a join, UPDATE a AS t INNER JOIN b ON ... SET t.x = b.y, ... [WHERE w], in SQLite's terms:
		/// UPDATE a AS jet_target SET x = (SELECT b.y FROM (the join) WHERE t.rowid = jet_target.rowid [AND (w)]), ...
		/// WHERE jet_target.rowid IN (SELECT t.rowid FROM (the join) [WHERE w]). The updated table is the one the first SET
		/// column is qualified with. The markers are numbered first (?#k#), as w comes more than once.
		/// </summary>
		static string UpdateOfJoin(string sql)
		{
			var m = Regex.Match(sql, UpdatePattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			var q = m.Success ? Regex.Match(m.Groups["set"].Value, @"^(\[[^\]]+\]|\w+)\.") : Match.Empty;
			if (!q.Success) return sql;
			int k = 0;
			m = Regex.Match(Marker.Replace(sql, x => x.Value[0] == '?' || x.Value[0] == '@' ? $"?#{k++}#" : x.Value), UpdatePattern,
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			string t = q.Groups[1].Value, from = m.Groups["from"].Value, where = m.Groups["where"].Success ? m.Groups["where"].Value : null;
			var alias = Regex.Match(from, @"(\[[^\]]+\]|\w+)\s+(?:AS\s+)?" + Regex.Escape(t) + @"(?![\w\]])", RegexOptions.IgnoreCase);
			string target = alias.Success && !Regex.IsMatch(alias.Groups[1].Value, "^(JOIN|ON|AND|OR)$", RegexOptions.IgnoreCase) ? alias.Groups[1].Value : t;
			var sets = new List<string>();
			foreach (string a in SplitTop(m.Groups["set"].Value, ',')) {
				int eq = a.IndexOf('=');
				string col = Regex.Replace(a.Substring(0, eq).Trim(), "^" + Regex.Escape(t) + @"\.", "");
				sets.Add($"{col} = (SELECT {a.Substring(eq + 1).Trim()} FROM {from} WHERE {t}.rowid = jet_target.rowid{(where == null ? "" : $" AND ({where})")})");
			}
			return $"UPDATE {target} AS jet_target SET {string.Join(", ", sets)} WHERE jet_target.rowid IN (SELECT {t}.rowid FROM {from}{(where == null ? "" : $" WHERE {where}")})";
		}

		static IEnumerable<string> SplitTop(string s, char sep)
		{
			int depth = 0, start = 0;
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\'' || s[i] == '"') { i = EndOfQuoted(s, i) - 1; continue; }
				if (s[i] == '(') depth++;
				else if (s[i] == ')') depth--;
				else if (s[i] == sep && depth == 0) { yield return s.Substring(start, i - start); start = i + 1; }
			}
			yield return s.Substring(start);
		}

		/// <summary>a + b (+ ...) of plain names: Jet's + joins texts and adds numbers, SQLite's only adds; a quoted text is skipped whole.</summary>
		static readonly Regex PlusOfNames = new Regex(@"'(?:[^']|'')*'|(?<![\w.\]])(?:\[[^\]]+\]|[A-Za-z_]\w*)(?:\.(?:\[[^\]]+\]|\w+))?(?:\s*\+\s*(?:\[[^\]]+\]|[A-Za-z_]\w*)(?:\.(?:\[[^\]]+\]|\w+))?)+(?![\w.\[(])");

		static int EndOfQuoted(string s, int i)
		{
			char q = s[i];
			for (i++; i < s.Length; i++)
				if (s[i] == q) { if (i + 1 < s.Length && s[i + 1] == q) i++; else return i + 1; }
			return s.Length;
		}

		static bool IsWord(char c) => char.IsLetterOrDigit(c) || c == '_';
		static bool Is(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		static bool EndsWith(StringBuilder o, char c) => o.Length > 0 && o[o.Length - 1] == c;

		static bool registered;
		/// <summary>Makes the Jet functions known to every SQLite connection opened afterwards.</summary>
		internal static void RegisterFunctions()
		{
			if (registered) return;
			registered = true;
			foreach (Type t in new[] { typeof(Jet_Plus), typeof(Jet_IsNull), typeof(Jet_Left), typeof(Len), typeof(Mid), typeof(Val), typeof(CStr),
				typeof(UCase), typeof(LCase), typeof(Format), typeof(Now) })
				SqliteFunction.RegisterFunction(t);
		}

		static object Str(object v, Func<string, object> f) => v is DBNull || v == null ? DBNull.Value : f(Convert.ToString(v, CultureInfo.InvariantCulture));

		[SqliteFunction(Name = "Jet_Plus", Arguments = -1, FuncType = FunctionType.Scalar)]
		class Jet_Plus : SqliteFunction {
			public override object Invoke(object[] a) => a.Any(v => v == null || v is DBNull) ? DBNull.Value
				: a.Any(v => v is string) ? string.Concat(a.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))
				: a.All(v => v is long) ? (object)a.Sum(v => (long)v) : a.Sum(v => Convert.ToDouble(v));
		}

		[SqliteFunction(Name = "Jet_IsNull", Arguments = 1, FuncType = FunctionType.Scalar)]
		class Jet_IsNull : SqliteFunction { public override object Invoke(object[] a) => a[0] == null || a[0] is DBNull ? 1L : 0L; }

		[SqliteFunction(Name = "Jet_Left", Arguments = 2, FuncType = FunctionType.Scalar)]
		class Jet_Left : SqliteFunction {
			public override object Invoke(object[] a) => Str(a[0], s => s.Substring(0, Math.Min(s.Length, Convert.ToInt32(a[1]))));
		}

		/// <summary>Characters of a text; a binary (OLE object) counts two bytes per character, as in Jet.</summary>
		[SqliteFunction(Name = "Len", Arguments = 1, FuncType = FunctionType.Scalar)]
		class Len : SqliteFunction {
			public override object Invoke(object[] a) => a[0] is byte[] b ? b.Length / 2L : Str(a[0], s => (long)s.Length);
		}

		[SqliteFunction(Name = "Mid", Arguments = -1, FuncType = FunctionType.Scalar)]
		class Mid : SqliteFunction {
			public override object Invoke(object[] a) => Str(a[0], s => {
				int start = Math.Min(s.Length, Convert.ToInt32(a[1]) - 1);
				return a.Length > 2 ? s.Substring(start, Math.Min(s.Length - start, Convert.ToInt32(a[2]))) : s.Substring(start);
			});
		}

		/// <summary>The number at the start of a text ("12abc" -> 12, "x" -> 0).</summary>
		[SqliteFunction(Name = "Val", Arguments = 1, FuncType = FunctionType.Scalar)]
		class Val : SqliteFunction {
			public override object Invoke(object[] a) => Str(a[0], s => {
				string m = Regex.Match(s, @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?").Value.Trim();
				return m.Length == 0 ? 0.0 : double.Parse(m, CultureInfo.InvariantCulture);
			});
		}

		[SqliteFunction(Name = "CStr", Arguments = 1, FuncType = FunctionType.Scalar)]
		class CStr : SqliteFunction { public override object Invoke(object[] a) => Str(a[0], s => s); }

		[SqliteFunction(Name = "UCase", Arguments = 1, FuncType = FunctionType.Scalar)]
		class UCase : SqliteFunction { public override object Invoke(object[] a) => Str(a[0], s => s.ToUpperInvariant()); }

		[SqliteFunction(Name = "LCase", Arguments = 1, FuncType = FunctionType.Scalar)]
		class LCase : SqliteFunction { public override object Invoke(object[] a) => Str(a[0], s => s.ToLowerInvariant()); }

		/// <summary>Format(value, '000'): numbers by the format's digit pattern; anything else as its text.</summary>
		[SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
		class Format : SqliteFunction {
			public override object Invoke(object[] a) => a[0] is long || a[0] is double
				? Convert.ToDouble(a[0]).ToString(Convert.ToString(a[1]), CultureInfo.InvariantCulture) : Str(a[0], s => s);
		}

		[SqliteFunction(Name = "Now", Arguments = 0, FuncType = FunctionType.Scalar)]
		class Now : SqliteFunction {
			public override object Invoke(object[] a) => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
