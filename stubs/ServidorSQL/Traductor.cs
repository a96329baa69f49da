// Sustituto de SQL Server: traduce a SQLite las formas de T-SQL que envían el proyecto y LINQ to SQL.
// Lo que no conoce lo devuelve como error con su nombre; nunca inventa un resultado.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace ServidorSQL
{
    /// <summary>Una sentencia traducida: texto SQLite, o error, o nada que ejecutar (opción SET).</summary>
    public class Sentencia
    {
        public string Sql;
        public string Error;
        public bool EsDdl;
        public Func<string, string, string> TipoDeclarado;
        /// <summary>Tipo T-SQL de las columnas de resultado con CONVERT/CAST ... AS alias.</summary>
        public Dictionary<string, string> Pistas = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Traductor T-SQL → SQLite de una sesión: guarda las opciones SET (DATEFORMAT, CONCAT_NULL_YIELDS_NULL, NOCOUNT).
    /// </summary>
    public class Traductor
    {
        #region Tipos internos

        enum TT { Nombre, Cita, Cadena, Numero, Param, Op }

        class Tok
        {
            public TT T;
            public string S;
            public string U => S.ToUpperInvariant();
            public bool Es(string palabra) => T == TT.Nombre && string.Equals(S, palabra, StringComparison.OrdinalIgnoreCase);
            public override string ToString() => S;
        }

        class Pieza
        {
            public string Sal;
            public bool Texto;
            public bool Frontera;
            public bool Mas;
            public string TipoConv;
        }

        class ErrorTraduccion : Exception { public ErrorTraduccion(string m) : base(m) { } }

        #endregion

        #region Estado

        readonly SqliteConnection _con;
        Dictionary<string, bool> _columnasTexto;
        Dictionary<string, string> _tiposColumna;
        public string FormatoFecha = "mdy";
        public bool ConcatNuloEsNulo = true;
        public bool SinRecuento;
        bool _ultimoTexto;
        /// <summary>Las comparaciones de texto no distinguen mayúsculas (como la intercalación CI_AS por defecto).</summary>
        string _intercalar = " COLLATE TSQL";
        string _ultimoTipo;

        public Traductor(SqliteConnection con) { _con = con; }

        /// <summary>Vuelve las opciones SET a sus valores iniciales (reinicio de conexión).</summary>
        public void Reiniciar() { FormatoFecha = "mdy"; ConcatNuloEsNulo = true; SinRecuento = false; }

        /// <summary>Olvida los tipos de columna conocidos (tras cambiar el esquema).</summary>
        public void OlvidarColumnas() { _columnasTexto = null; }

        /// <summary>Tipo declarado de una columna por su nombre si es el mismo en todas las tablas; si no, null.</summary>
        string TipoColumna(string nombre)
        {
            ColumnaTexto(nombre);
            return _tiposColumna.TryGetValue(nombre, out string t) && t != "" ? t : null;
        }

        static readonly HashSet<string> Fronteras = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT","FROM","WHERE","AND","OR","NOT","ON","WHEN","THEN","ELSE","END","AS","LIKE","ESCAPE","IN","IS",
            "BETWEEN","ORDER","GROUP","BY","HAVING","SET","VALUES","CASE","DISTINCT","UNION","ALL","JOIN","LEFT",
            "RIGHT","INNER","OUTER","CROSS","DESC","ASC","EXISTS","INTO","INSERT","UPDATE","DELETE","LIMIT","DEFAULT"
        };

        static readonly HashSet<string> TiposTexto = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "NVARCHAR","VARCHAR","NCHAR","CHAR","NTEXT","TEXT","XML","SYSNAME","UNIQUEIDENTIFIER" };

        #endregion

        #region Léxico

        static List<Tok> Lexico(string s)
        {
            var l = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < s.Length && s[i + 1] == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < s.Length && s[i + 1] == '*') { int f = s.IndexOf("*/", i + 2); i = f < 0 ? s.Length : f + 2; continue; }
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= s.Length) throw new ErrorTraduccion("Cadena sin cerrar");
                        if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    l.Add(new Tok { T = TT.Cadena, S = sb.ToString() });
                    continue;
                }
                if (c == '[' || c == '"')
                {
                    char fin = c == '[' ? ']' : '"';
                    // Ends the bracketed or quoted name at the first closing mark, so an escaped
                    // ]] or "" inside a name is not read as one character as SQL Server reads it:
                    // [a]]b] ends right after a here.
                    int f = s.IndexOf(fin, i + 1);
                    if (f < 0) throw new ErrorTraduccion("Nombre sin cerrar");
                    l.Add(new Tok { T = TT.Cita, S = s.Substring(i + 1, f - i - 1) });
                    i = f + 1;
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    int j = i + 1;
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '#' || s[j] == '$')) j++;
                    string w = s.Substring(i, j - i);
                    l.Add(new Tok { T = c == '@' ? TT.Param : TT.Nombre, S = w });
                    i = j;
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    int j = i;
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    if (j < s.Length && (s[j] == 'e' || s[j] == 'E')) { j++; if (j < s.Length && (s[j] == '+' || s[j] == '-')) j++; while (j < s.Length && char.IsDigit(s[j])) j++; }
                    l.Add(new Tok { T = TT.Numero, S = s.Substring(i, j - i) });
                    i = j;
                    continue;
                }
                string op = c.ToString();
                if (i + 1 < s.Length)
                {
                    string dos = s.Substring(i, 2);
                    if (dos == "<=" || dos == ">=" || dos == "<>" || dos == "!=" || dos == "||") op = dos;
                }
                l.Add(new Tok { T = TT.Op, S = op });
                i += op.Length;
            }
            return l;
        }

        /// <summary>Divide un lote en sentencias (T-SQL no exige ';' entre ellas).</summary>
        static List<List<Tok>> Dividir(List<Tok> toks)
        {
            var res = new List<List<Tok>>();
            var act = new List<Tok>();
            int prof = 0;
            for (int i = 0; i < toks.Count; i++)
            {
                Tok t = toks[i];
                if (t.S == "(" && t.T == TT.Op) prof++;
                if (t.S == ")" && t.T == TT.Op) prof--;
                if (prof == 0 && t.T == TT.Op && t.S == ";") { if (act.Count > 0) res.Add(act); act = new List<Tok>(); continue; }
                if (prof == 0 && act.Count > 0 && t.T == TT.Nombre && EmpiezaSentencia(act, t, i > 0 ? toks[i - 1] : null))
                {
                    res.Add(act);
                    act = new List<Tok>();
                }
                act.Add(t);
            }
            if (act.Count > 0) res.Add(act);
            return res;
        }

        static bool EmpiezaSentencia(List<Tok> act, Tok t, Tok previo)
        {
            string u = t.U, primero = act[0].U;
            string p = previo?.U;
            switch (u)
            {
                case "SELECT":
                    if (p == "UNION" || p == "ALL" || p == "EXCEPT" || p == "INTERSECT" || p == "(") return false;
                    if (primero == "INSERT" && !act.Any(x => x.Es("VALUES") || x.Es("SELECT"))) return false;
                    if (primero == "CREATE" && act.Count > 1 && act[1].Es("VIEW")) return false;
                    return true;
                case "SET":
                    return primero != "UPDATE" && primero != "ALTER";
                case "INSERT": case "UPDATE": case "DELETE":
                    return !((primero == "CREATE" || primero == "ALTER") && (p == "ON" || p == "FOR" || p == "INSTEAD" || p == "AFTER" || p == ","));
                case "CREATE": case "DROP": case "DECLARE": case "IF": case "EXEC": case "EXECUTE": case "PRINT":
                case "USE": case "TRUNCATE": case "WHILE": case "RETURN": case "ALTER":
                    return true;
                case "BEGIN": case "COMMIT": case "ROLLBACK":
                    return true;
                default: return false;
            }
        }

        #endregion

        #region Traducción de lotes

        /// <summary>Traduce un lote; paramTexto dice qué parámetros llevan texto (para + como concatenación).</summary>
        public List<Sentencia> Traducir(string lote, Dictionary<string, bool> paramTexto)
        {
            var res = new List<Sentencia>();
            List<List<Tok>> sentencias;
            try { sentencias = Dividir(Lexico(lote)); }
            catch (ErrorTraduccion ex) { res.Add(new Sentencia { Error = ex.Message }); return res; }
            foreach (var s in sentencias)
            {
                var sen = new Sentencia();
                try { TraducirSentencia(s, sen, paramTexto ?? new Dictionary<string, bool>()); }
                catch (ErrorTraduccion ex) { sen.Error = ex.Message; sen.Sql = null; }
                res.Add(sen);
            }
            return res;
        }

        void TraducirSentencia(List<Tok> t, Sentencia sen, Dictionary<string, bool> pt)
        {
            string u0 = t[0].U, u1 = t.Count > 1 ? t[1].U : "";
            switch (u0)
            {
                case "SET":
                    if (t.Count > 1 && t[1].T == TT.Param) throw new ErrorTraduccion("No admitido: variables (SET " + t[1].S + ")");
                    OpcionSet(t);
                    return;
                case "USE":
                    return;
                case "BEGIN":
                    // BEGIN TRAN becomes BEGIN IMMEDIATE, so a nested BEGIN TRAN fails in SQLite,
                    // whereas SQL Server accepts it and raises @@TRANCOUNT.
                    if (u1 == "TRAN" || u1 == "TRANSACTION") { sen.Sql = "BEGIN IMMEDIATE"; return; }
                    throw new ErrorTraduccion("No admitido: bloque BEGIN ... END");
                case "COMMIT": sen.Sql = "COMMIT"; return;
                case "ROLLBACK": sen.Sql = "ROLLBACK"; return;
                case "DECLARE": case "IF": case "EXEC": case "EXECUTE": case "PRINT": case "WHILE": case "RETURN": case "TRUNCATE":
                    throw new ErrorTraduccion("No admitido: " + u0);
                case "ALTER":
                    if (u1 == "TABLE" && t.Any(x => x.Es("FOREIGN")) || t.Any(x => x.Es("CHECK")) && t.Any(x => x.Es("CONSTRAINT")) && !t.Any(x => x.Es("ADD")))
                        return; // SQLite no añade claves ajenas a una tabla existente: se omiten.
                    sen.EsDdl = true;
                    break;
                case "CREATE":
                    sen.EsDdl = true;
                    _intercalar = "";
                    if (u1 == "TABLE") { sen.Sql = CrearTabla(QuitarOpcionesDdl(t), pt); return; }
                    t = QuitarOpcionesDdl(t);
                    break;
                case "DROP":
                    sen.EsDdl = true;
                    break;
                case "INSERT": case "DELETE":
                    string falta = u0 == "INSERT" ? "INTO" : "FROM";
                    if (u1 != falta) t.Insert(1, new Tok { T = TT.Nombre, S = falta });
                    break;
                case "SELECT": case "UPDATE": case "WITH":
                    break;
                default:
                    throw new ErrorTraduccion("No admitido: " + t[0].S);
            }
            _intercalar = sen.EsDdl ? "" : " COLLATE TSQL";
            sen.Sql = Expr(t, 0, t.Count, pt, sen.Pistas);
        }

        void OpcionSet(List<Tok> t)
        {
            string op = t.Count > 1 ? t[1].U : "";
            string val = t.Count > 2 ? t[2].U : "";
            bool largo = op == "IDENTITY_INSERT" || op == "TRANSACTION" || op == "DEADLOCK_PRIORITY";
            if (t.Count != 3 && !largo) throw new ErrorTraduccion("No admitido: SET " + string.Join(" ", t.Skip(1)));
            switch (op)
            {
                case "DATEFORMAT":
                    // Only dmy, mdy and ymd are accepted here; SQL Server also accepts ydm, myd
                    // and dym.
                    if (val != "DMY" && val != "MDY" && val != "YMD") throw new ErrorTraduccion("No admitido: SET DATEFORMAT " + t[2].S);
                    FormatoFecha = val.ToLowerInvariant();
                    return;
                case "CONCAT_NULL_YIELDS_NULL": ConcatNuloEsNulo = val != "OFF"; return;
                case "NOCOUNT": SinRecuento = val == "ON"; return;
                case "ANSI_NULLS": case "QUOTED_IDENTIFIER": case "ANSI_PADDING": case "ANSI_WARNINGS": case "ARITHABORT":
                case "ANSI_NULL_DFLT_ON": case "XACT_ABORT": case "IDENTITY_INSERT": case "TEXTSIZE": case "LANGUAGE":
                case "NUMERIC_ROUNDABORT": case "IMPLICIT_TRANSACTIONS": case "TRANSACTION": case "LOCK_TIMEOUT": case "DEADLOCK_PRIORITY":
                    if (op == "ANSI_NULLS" && val == "OFF") throw new ErrorTraduccion("No admitido: SET ANSI_NULLS OFF");
                    if (op == "IMPLICIT_TRANSACTIONS" && val == "ON") throw new ErrorTraduccion("No admitido: SET IMPLICIT_TRANSACTIONS ON");
                    return; // sin efecto en SQLite
                default:
                    throw new ErrorTraduccion("No admitido: SET " + (t.Count > 1 ? t[1].S : ""));
            }
        }

        #endregion

        #region DDL

        /// <summary>Quita CLUSTERED, WITH (opciones de índice), ON [PRIMARY], TEXTIMAGE_ON ... y ASC/DESC de restricciones.</summary>
        static List<Tok> QuitarOpcionesDdl(List<Tok> t)
        {
            var r = new List<Tok>();
            for (int i = 0; i < t.Count; i++)
            {
                Tok x = t[i];
                if (x.Es("CLUSTERED") || x.Es("NONCLUSTERED") || x.Es("ROWGUIDCOL")) continue;
                if ((x.Es("ON") || x.Es("TEXTIMAGE_ON")) && i + 1 < t.Count && (t[i + 1].U == "PRIMARY") && (t[i + 1].T == TT.Cita || i + 2 >= t.Count || t[i + 2].S != "(" && !t[i + 2].Es("KEY"))) { i++; continue; }
                if (x.Es("WITH") && i + 2 < t.Count && t[i + 1].S == "(" && t[i + 2].T == TT.Nombre && t[i + 3 < t.Count ? i + 3 : i + 2].S == "=")
                {
                    int p = 0, j = i + 1;
                    for (; j < t.Count; j++) { if (t[j].S == "(") p++; if (t[j].S == ")" && --p == 0) break; }
                    i = j;
                    continue;
                }
                r.Add(x);
            }
            return r;
        }

        string CrearTabla(List<Tok> t, Dictionary<string, bool> pt)
        {
            int a = t.FindIndex(x => x.T == TT.Op && x.S == "(");
            if (a < 0) throw new ErrorTraduccion("CREATE TABLE sin columnas");
            int c = Cierre(t, a);
            string nombre = Expr(t, 2, a, pt, null);
            var defs = Partir(t, a + 1, c);
            string identidad = null;
            var sal = new List<string>();
            foreach (var (i0, i1) in defs)
            {
                if (t[i0].Es("CONSTRAINT") || t[i0].Es("PRIMARY") || t[i0].Es("UNIQUE") || t[i0].Es("FOREIGN") || t[i0].Es("CHECK"))
                {
                    int pk = FindIndex(t, i0, i1, x => x.Es("PRIMARY"));
                    if (pk >= 0 && identidad != null)
                    {
                        int pa = FindIndex(t, pk, i1, x => x.S == "(");
                        var cols = Partir(t, pa + 1, Cierre(t, pa));
                        if (cols.Count == 1 && string.Equals(t[cols[0].Item1].S, identidad, StringComparison.OrdinalIgnoreCase)) continue;
                    }
                    sal.Add(Expr(t, i0, i1, pt, null));
                    continue;
                }
                string col = t[i0].S;
                int j = i0 + 1;
                if (j >= i1) throw new ErrorTraduccion("Columna sin tipo: " + col);
                if (t[j].Es("AS")) throw new ErrorTraduccion("No admitido: columna calculada " + col);
                string tipo = t[j].S.ToUpperInvariant();
                j++;
                if (j < i1 && t[j].S == "(")
                {
                    int cj = Cierre(t, j);
                    string args = string.Join(",", t.Skip(j + 1).Take(cj - j - 1).Where(x => x.S != ",").Select(x => x.S));
                    if (!args.Equals("MAX", StringComparison.OrdinalIgnoreCase)) tipo += "(" + args + ")";
                    j = cj + 1;
                }
                string resto;
                if (j < i1 && t[j].Es("IDENTITY"))
                {
                    if (identidad != null) throw new ErrorTraduccion("Dos columnas IDENTITY");
                    identidad = col;
                    j++;
                    // The IDENTITY seed and increment are skipped, so numbering starts at 1 and
                    // steps by 1 as AUTOINCREMENT does, and the column becomes INTEGER whatever
                    // type was declared; SQL Server honours a column declared IDENTITY(100,10).
                    if (j < i1 && t[j].S == "(") j = Cierre(t, j) + 1;
                    string r = Expr(t, j, i1, pt, null).Replace("PRIMARY KEY", "");
                    sal.Add("\"" + col + "\" INTEGER PRIMARY KEY AUTOINCREMENT " + r);
                    continue;
                }
                resto = Expr(t, j, i1, pt, null);
                string baseTipo = Regex.Replace(tipo, @"\(.*", "");
                string intercala = TiposTexto.Contains(baseTipo) ? " COLLATE TSQL" : "";
                sal.Add("\"" + col + "\" " + tipo + intercala + " " + resto);
            }
            return "CREATE TABLE " + nombre + " (" + string.Join(", ", sal) + ")";
        }

        #endregion

        #region Expresiones

        static int Cierre(List<Tok> t, int abre)
        {
            int p = 0;
            for (int i = abre; i < t.Count; i++)
            {
                if (t[i].T != TT.Op) continue;
                if (t[i].S == "(") p++;
                else if (t[i].S == ")" && --p == 0) return i;
            }
            throw new ErrorTraduccion("Paréntesis sin cerrar");
        }

        static int FindIndex(List<Tok> t, int a, int b, Func<Tok, bool> f)
        {
            for (int i = a; i < b; i++) if (f(t[i])) return i;
            return -1;
        }

        /// <summary>Parte [a,b) por las comas de nivel 0.</summary>
        static List<(int, int)> Partir(List<Tok> t, int a, int b)
        {
            var r = new List<(int, int)>();
            int p = 0, ini = a;
            for (int i = a; i < b; i++)
            {
                if (t[i].T != TT.Op) continue;
                if (t[i].S == "(") p++;
                else if (t[i].S == ")") p--;
                else if (t[i].S == "," && p == 0) { r.Add((ini, i)); ini = i + 1; }
            }
            if (b > ini) r.Add((ini, b));
            return r;
        }

        /// <summary>Tipo declarado completo (con precisión y escala) de tabla.columna, o null.</summary>
        public string TipoDeclarado(string tabla, string columna)
        {
            if (tabla == null || columna == null) return null;
            using (var cmd = _con.CreateCommand())
            {
                cmd.CommandText = "SELECT type FROM pragma_table_info(@t) WHERE name = @c";
                cmd.Parameters.AddWithValue("@t", tabla);
                cmd.Parameters.AddWithValue("@c", columna);
                return cmd.ExecuteScalar() as string;
            }
        }

        bool ColumnaTexto(string nombre)
        {
            if (_columnasTexto == null)
            {
                var d = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
                var tipos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = _con.CreateCommand())
                {
                    cmd.CommandText = "SELECT p.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view')";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read())
                        {
                            bool txt = TiposTexto.Contains(Regex.Replace(r.GetString(1).ToUpperInvariant(), @"\(.*", ""));
                            d[r.GetString(0)] = d.TryGetValue(r.GetString(0), out bool prev) ? prev && txt : txt;
                            tipos[r.GetString(0)] = tipos.TryGetValue(r.GetString(0), out string tp) && tp != r.GetString(1) ? "" : r.GetString(1);
                        }
                }
                _columnasTexto = d;
                _tiposColumna = tipos;
            }
            return _columnasTexto.TryGetValue(nombre, out bool v) && v;
        }

        static string Literal(string s) => "'" + s.Replace("'", "''") + "'";

        const string FormatoSqlite = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly Regex FechaBarras = new Regex(@"^(\d{1,4})[/.-](\d{1,2})[/.-](\d{1,4})(?:[ T](\d{1,2}):(\d{2})(?::(\d{2})(?:[.:](\d{1,7}))?)?\s*([AaPp][Mm])?)?$");

        /// <summary>Lee un literal con forma de fecha según SET DATEFORMAT (las formas aaaa-mm-dd se leen siempre así).</summary>
        string NormalizarFecha(string s)
        {
            Match m = FechaBarras.Match(s.Trim());
            if (!m.Success) return null;
            int[] n = { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value) };
            int an, me, di;
            // A four-digit first field is always read as year-month-day here. SQL Server's
            // datetime follows DATEFORMAT for this form too, so under dmy '2020-01-02' is 1
            // February there but 2 January here.
            if (m.Groups[1].Value.Length == 4) { an = n[0]; me = n[1]; di = n[2]; }
            else if (m.Groups[3].Value.Length == 4 || m.Groups[3].Value.Length == 2)
            {
                an = n[2] < 100 ? (n[2] < 50 ? 2000 + n[2] : 1900 + n[2]) : n[2];
                if (FormatoFecha == "dmy") { di = n[0]; me = n[1]; }
                else if (FormatoFecha == "mdy") { me = n[0]; di = n[1]; }
                else return null;
            }
            else return null;
            try
            {
                var f = new DateTime(an, me, di);
                if (m.Groups[4].Success)
                {
                    int h = int.Parse(m.Groups[4].Value);
                    if (m.Groups[8].Success) h = h % 12 + (char.ToUpperInvariant(m.Groups[8].Value[0]) == 'P' ? 12 : 0);
                    f = f.AddHours(h).AddMinutes(int.Parse(m.Groups[5].Value));
                    if (m.Groups[6].Success) f = f.AddSeconds(int.Parse(m.Groups[6].Value));
                    if (m.Groups[7].Success) f = f.AddMilliseconds(int.Parse(m.Groups[7].Value.PadRight(3, '0').Substring(0, 3)));
                }
                return f.ToString(FormatoSqlite, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException) { throw new ErrorTraduccion("Fecha fuera de rango: '" + s + "' (DATEFORMAT " + FormatoFecha + ")"); }
        }

        static string TipoBase(string tipo) => Regex.Replace(tipo.ToUpperInvariant(), @"\s*\(.*", "");

        static readonly Dictionary<string, string> PartesFecha = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"year","%Y"},{"yy","%Y"},{"yyyy","%Y"},{"month","%m"},{"mm","%m"},{"m","%m"},{"day","%d"},{"dd","%d"},{"d","%d"},
            {"dayofyear","%j"},{"dy","%j"},{"y","%j"},{"weekday","%w"},{"dw","%w"},{"hour","%H"},{"hh","%H"},
            {"minute","%M"},{"mi","%M"},{"n","%M"},{"second","%S"},{"ss","%S"},{"s","%S"}
        };

        static readonly Dictionary<string, string> EstilosFecha = new Dictionary<string, string>
        {
            {"114","strftime('%H:%M:%S',{0})||':'||substr(strftime('%f',{0}),4,3)"},{"108","strftime('%H:%M:%S',{0})"},
            {"120","strftime('%Y-%m-%d %H:%M:%S',{0})"},{"121","strftime('%Y-%m-%d %H:%M:%f',{0})"},{"103","strftime('%d/%m/%Y',{0})"},
            {"104","strftime('%d.%m.%Y',{0})"},{"112","strftime('%Y%m%d',{0})"},{"23","strftime('%Y-%m-%d',{0})"},{"126","strftime('%Y-%m-%dT%H:%M:%f',{0})"}
        };

        /// <summary>CONVERT(tipo, expr[, estilo]) y CAST(expr AS tipo) en SQLite.</summary>
        static string Convertir(string tipo, string expr, string estilo)
        {
            string b = TipoBase(tipo);
            switch (b)
            {
                case "INT": case "BIGINT": case "SMALLINT": case "TINYINT": case "BIT":
                    return "CAST(" + expr + " AS INTEGER)";
                // DECIMAL, NUMERIC and MONEY become REAL, a binary floating-point value, where SQL
                // Server keeps exact decimal digits, so sums such as 0.1 + 0.2 can differ in the
                // last places.
                case "FLOAT": case "REAL": case "DECIMAL": case "NUMERIC": case "MONEY": case "SMALLMONEY":
                    return "CAST(" + expr + " AS REAL)";
                case "DATETIME": case "SMALLDATETIME": case "DATETIME2":
                    return "strftime('%Y-%m-%d %H:%M:%f'," + expr + ")";
                case "DATE":
                    return "strftime('%Y-%m-%d 00:00:00.000'," + expr + ")";
                case "NVARCHAR": case "VARCHAR": case "NCHAR": case "CHAR": case "NTEXT": case "TEXT": case "UNIQUEIDENTIFIER": case "XML": case "SYSNAME":
                    string r;
                    if (estilo != null)
                    {
                        if (!EstilosFecha.TryGetValue(estilo, out string f)) throw new ErrorTraduccion("No admitido: estilo " + estilo + " de CONVERT");
                        r = string.Format(f, expr);
                    }
                    else r = "CAST(" + expr + " AS TEXT)";
                    // Only a written length truncates. CAST(x AS VARCHAR) with no length stays
                    // whole here, while SQL Server truncates it to 30 characters.
                    Match m = Regex.Match(tipo, @"\(\s*(\d+)\s*\)");
                    return m.Success ? "substr(" + r + ",1," + m.Groups[1].Value + ")" : r;
                case "VARBINARY": case "BINARY": case "IMAGE":
                    return "CAST(" + expr + " AS BLOB)";
                default:
                    throw new ErrorTraduccion("No admitido: tipo " + tipo + " en CONVERT/CAST");
            }
        }

        /// <summary>Nombre de tipo escrito entre a y b (p. ej. NVARCHAR(10)).</summary>
        static string TextoTipo(List<Tok> t, int a, int b) => string.Concat(t.Skip(a).Take(b - a).Select(x => x.S));

        /// <summary>Traduce los símbolos [a,b) de una expresión o sentencia.</summary>
        string Expr(List<Tok> t, int a, int b, Dictionary<string, bool> pt, Dictionary<string, string> pistas)
        {
            var ps = new List<Pieza>();
            string limite = null;
            for (int i = a; i < b; i++)
            {
                Tok x = t[i];
                bool llamada = i + 1 < b && t[i + 1].T == TT.Op && t[i + 1].S == "(" && (x.T == TT.Nombre || x.T == TT.Cita)
                    && !(x.T == TT.Nombre && Fronteras.Contains(x.S) && !x.Es("EXISTS") && !x.Es("IN") && !x.Es("VALUES"));
                if (x.T == TT.Nombre && x.Es("TOP") && i > a && (t[i - 1].Es("SELECT") || t[i - 1].Es("DISTINCT")))
                {
                    if (t[i + 1].S == "(") { int c = Cierre(t, i + 1); limite = Expr(t, i + 2, c, pt, null); i = c; }
                    else { limite = t[i + 1].S; i++; }
                    if (i + 1 < b && t[i + 1].Es("PERCENT")) throw new ErrorTraduccion("No admitido: TOP ... PERCENT");
                    continue;
                }
                if ((x.T == TT.Nombre || x.T == TT.Cita) && x.S.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < b && t[i + 1].S == ".") { i++; continue; }
                if (llamada)
                {
                    int c = Cierre(t, i + 1);
                    ps.Add(Funcion(x, t, i + 2, c, pt));
                    i = c;
                    continue;
                }
                switch (x.T)
                {
                    case TT.Cita:
                        ps.Add(new Pieza { Sal = "\"" + x.S + "\"", Texto = ColumnaTexto(x.S) });
                        break;
                    case TT.Cadena:
                        // Every string literal that matches the date pattern is rewritten, even
                        // where it is plain text. For example, '1/2/2020' compared with a text
                        // column becomes '2020-01-02 00:00:00.000' here but stays '1/2/2020' in
                        // SQL Server.
                        ps.Add(new Pieza { Sal = Literal(NormalizarFecha(x.S) ?? x.S) + _intercalar, Texto = true });
                        break;
                    case TT.Param:
                        if (x.S.StartsWith("@@"))
                        {
                            // last_insert_rowid() is the connection's last inserted rowid from any
                            // scope, and it keeps that value across statements that insert
                            // nothing. SQL Server limits SCOPE_IDENTITY to the current scope, and
                            // @@IDENTITY also sees inserts made by triggers.
                            if (x.U == "@@IDENTITY") { ps.Add(new Pieza { Sal = "last_insert_rowid()" }); break; }
                            // changes() counts only rows touched by the last INSERT, UPDATE or
                            // DELETE, while SQL Server's @@ROWCOUNT also counts the rows a SELECT
                            // returned.
                            if (x.U == "@@ROWCOUNT") { ps.Add(new Pieza { Sal = "changes()" }); break; }
                            // Always 7 here; SQL Server returns the session's first day of the
                            // week, which SET DATEFIRST and SET LANGUAGE change.
                            if (x.U == "@@DATEFIRST") { ps.Add(new Pieza { Sal = "7" }); break; }
                            throw new ErrorTraduccion("No admitido: " + x.S);
                        }
                        bool esTexto = pt.TryGetValue(x.S, out bool tx) && tx;
                        ps.Add(new Pieza { Sal = x.S + (esTexto ? _intercalar : ""), Texto = esTexto });
                        break;
                    case TT.Op:
                        if (x.S == "(")
                        {
                            int c = Cierre(t, i);
                            string dentro = Expr(t, i + 1, c, pt, pistas);
                            ps.Add(new Pieza { Sal = "(" + dentro + ")", Texto = _ultimoTexto, TipoConv = _ultimoTipo });
                            i = c;
                        }
                        else ps.Add(new Pieza { Sal = x.S, Mas = x.S == "+", Frontera = x.S != "+" && x.S != "-" && x.S != "*" && x.S != "/" && x.S != "%" && x.S != "." });
                        break;
                    case TT.Nombre:
                        if (x.Es("CURRENT_TIMESTAMP")) { ps.Add(new Pieza { Sal = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", TipoConv = "datetime" }); break; }
                        if (x.Es("AS") && pistas != null && i + 1 < b)
                            for (int k = ps.Count - 1; k >= 0 && ps[k].Sal != "," && !ps[k].Sal.Equals("SELECT", StringComparison.OrdinalIgnoreCase); k--)
                                if (ps[k].TipoConv != null) { pistas[t[i + 1].S] = ps[k].TipoConv; break; }
                        if (x.Es("COLLATE")) throw new ErrorTraduccion("No admitido: COLLATE");
                        ps.Add(new Pieza { Sal = x.S, Frontera = Fronteras.Contains(x.S), Texto = ColumnaTexto(x.S) && !Fronteras.Contains(x.S) });
                        break;
                    default:
                        ps.Add(new Pieza { Sal = x.S });
                        break;
                }
            }
            Concatenaciones(ps);
            var sb = new StringBuilder();
            for (int k = 0; k < ps.Count; k++)
            {
                if (k > 0 && ps[k].Sal != "." && ps[k - 1].Sal != ".") sb.Append(' ');
                sb.Append(ps[k].Sal);
            }
            if (limite != null) sb.Append(" LIMIT " + limite);
            _ultimoTexto = ps.Count == 1 && ps[0].Texto;
            _ultimoTipo = ps.LastOrDefault(p => p.TipoConv != null)?.TipoConv;
            return sb.ToString();
        }

        /// <summary>Convierte en || las cadenas de + cuyos operandos son texto.</summary>
        void Concatenaciones(List<Pieza> ps)
        {
            int ini = 0;
            for (int k = 0; k <= ps.Count; k++)
            {
                if (k < ps.Count && !ps[k].Frontera) continue;
                if (k > ini)
                {
                    var tramo = ps.GetRange(ini, k - ini);
                    if (tramo.Any(p => p.Mas) && tramo.Any(p => p.Texto))
                    {
                        var ops = new List<string>();
                        var cur = new List<string>();
                        foreach (var p in tramo)
                        {
                            if (p.Mas) { ops.Add(Unir(cur)); cur.Clear(); }
                            else cur.Add(p.Sal);
                        }
                        ops.Add(Unir(cur));
                        string sal = "(" + string.Join(" || ", ops.Select(o => ConcatNuloEsNulo ? "(" + o + ")" : "IFNULL(" + o + ",'')")) + ")";
                        ps.RemoveRange(ini, k - ini);
                        ps.Insert(ini, new Pieza { Sal = sal, Texto = true });
                        k = ini + 1;
                    }
                }
                ini = k + 1;
            }
        }

        static string Unir(List<string> l)
        {
            var sb = new StringBuilder();
            for (int k = 0; k < l.Count; k++) { if (k > 0 && l[k] != "." && l[k - 1] != ".") sb.Append(' '); sb.Append(l[k]); }
            return sb.ToString();
        }

        /// <summary>Llamada nombre(args) con args en [a,b).</summary>
        Pieza Funcion(Tok nombre, List<Tok> t, int a, int b, Dictionary<string, bool> pt)
        {
            var args = Partir(t, a, b);
            string Arg(int n) => Expr(t, args[n].Item1, args[n].Item2, pt, null);
            string u = nombre.U;
            void Aridad(params int[] n) { if (!n.Contains(args.Count)) throw new ErrorTraduccion("Número de argumentos de " + nombre.S); }
            switch (u)
            {
                case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP":
                    return new Pieza { Sal = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", TipoConv = "datetime" };
                case "GETUTCDATE": case "SYSUTCDATETIME":
                    return new Pieza { Sal = "strftime('%Y-%m-%d %H:%M:%f','now')", TipoConv = "datetime" };
                case "SCOPE_IDENTITY": case "IDENT_CURRENT":
                    if (u == "IDENT_CURRENT") throw new ErrorTraduccion("No admitido: IDENT_CURRENT");
                    return new Pieza { Sal = "last_insert_rowid()", TipoConv = "decimal(38,0)" };
                case "ISNULL":
                    Aridad(2);
                    // IFNULL returns the replacement value unchanged, while SQL Server's ISNULL
                    // converts it to the first argument's type. ISNULL(col, 'abcdef') on a
                    // VARCHAR(3) column gives 'abc' there and 'abcdef' here.
                    return new Pieza { Sal = "IFNULL(" + Arg(0) + "," + Arg(1) + ")", Texto = Texto(t, args, pt) };
                case "LEN":
                    Aridad(1);
                    return new Pieza { Sal = "length(rtrim(" + Arg(0) + "))", TipoConv = "int" };
                case "DATALENGTH":
                    Aridad(1);
                    // In SQLite, CAST(x AS BLOB) counts bytes of the database text encoding, UTF-8
                    // by default, whereas SQL Server counts two bytes per UTF-16 unit for
                    // NVARCHAR. DATALENGTH(N'abc') gives 3 here and 6 there.
                    return new Pieza { Sal = "length(CAST(" + Arg(0) + " AS BLOB))", TipoConv = "int" };
                case "SUBSTRING":
                    Aridad(3);
                    // SQLite's substr counts a negative start from the end of the string, while
                    // SQL Server only shortens the result: SUBSTRING('abcd',-1,3) is 'd' here and
                    // 'a' there.
                    return new Pieza { Sal = "substr(" + Arg(0) + "," + Arg(1) + "," + Arg(2) + ")", Texto = true };
                case "CHARINDEX":
                    // The optional third argument, a start position in SQL Server, is rejected
                    // here with the argument-count error. instr also matches case exactly, while
                    // CHARINDEX follows a case-insensitive collation.
                    Aridad(2);
                    return new Pieza { Sal = "instr(" + Arg(1) + "," + Arg(0) + ")" };
                case "CONVERT":
                    {
                        Aridad(2, 3);
                        string tipo = TextoTipo(t, args[0].Item1, args[0].Item2);
                        return new Pieza { Sal = Convertir(tipo, Arg(1), args.Count == 3 ? Arg(2) : null), TipoConv = tipo, Texto = TiposTexto.Contains(TipoBase(tipo)) };
                    }
                case "CAST":
                    {
                        int asi = -1;
                        for (int i = b - 1; i >= a; i--) if (t[i].Es("AS")) { asi = i; break; }
                        if (asi < 0) throw new ErrorTraduccion("CAST sin AS");
                        string tipo = TextoTipo(t, asi + 1, b);
                        return new Pieza { Sal = Convertir(tipo, Expr(t, a, asi, pt, null), null), TipoConv = tipo, Texto = TiposTexto.Contains(TipoBase(tipo)) };
                    }
                case "DATEPART": case "YEAR": case "MONTH": case "DAY":
                    {
                        string parte = u == "DATEPART" ? t[args[0].Item1].S : u;
                        string e = u == "DATEPART" ? (Aridad2(args, 2, nombre), Arg(1)).Item2 : (Aridad2(args, 1, nombre), Arg(0)).Item2;
                        if (!PartesFecha.TryGetValue(parte, out string f)) throw new ErrorTraduccion("No admitido: DATEPART(" + parte + ")");
                        string s = "CAST(strftime('" + f + "'," + e + ") AS INTEGER)";
                        if (f == "%w") s = "(" + s + "+1)";
                        return new Pieza { Sal = s, TipoConv = "int" };
                    }
                case "DATEADD":
                    {
                        Aridad(3);
                        string parte = t[args[0].Item1].U;
                        string unidad = parte switch
                        {
                            "YEAR" or "YY" or "YYYY" => "years", "MONTH" or "MM" or "M" => "months", "DAY" or "DD" or "D" => "days",
                            "HOUR" or "HH" => "hours", "MINUTE" or "MI" or "N" => "minutes", "SECOND" or "SS" or "S" => "seconds",
                            "MILLISECOND" or "MS" => "ms",
                            _ => throw new ErrorTraduccion("No admitido: DATEADD(" + parte + ")")
                        };
                        // SQLite's month and year modifiers roll past the end of the month, so 31
                        // January 2021 plus one month gives 3 March here, where SQL Server's
                        // DATEADD stops at 28 February.
                        string cantidad = unidad == "ms" ? "((" + Arg(1) + ")/1000.0)||' seconds'" : "(" + Arg(1) + ")||' " + unidad + "'";
                        return new Pieza { Sal = "strftime('%Y-%m-%d %H:%M:%f'," + Arg(2) + "," + cantidad + ")", TipoConv = "datetime" };
                    }
                case "DATEDIFF":
                    {
                        Aridad(3);
                        string parte = t[args[0].Item1].U;
                        string s = parte switch
                        {
                            "DAY" or "DD" or "D" => "CAST(julianday(date({1}))-julianday(date({0})) AS INTEGER)",
                            "YEAR" or "YY" or "YYYY" => "(CAST(strftime('%Y',{1}) AS INTEGER)-CAST(strftime('%Y',{0}) AS INTEGER))",
                            "MONTH" or "MM" or "M" => "((CAST(strftime('%Y',{1}) AS INTEGER)-CAST(strftime('%Y',{0}) AS INTEGER))*12+CAST(strftime('%m',{1}) AS INTEGER)-CAST(strftime('%m',{0}) AS INTEGER))",
                            "SECOND" or "SS" or "S" => "CAST(strftime('%s',{1})-strftime('%s',{0}) AS INTEGER)",
                            _ => throw new ErrorTraduccion("No admitido: DATEDIFF(" + parte + ")")
                        };
                        return new Pieza { Sal = string.Format(s, Arg(1), Arg(2)), TipoConv = "int" };
                    }
                case "UPPER": case "LOWER": case "LTRIM": case "RTRIM": case "REPLACE":
                    // SQLite's built-in upper and lower change only ASCII letters, and its replace
                    // matches case exactly. In SQL Server, UPPER('é') gives 'É', and REPLACE
                    // follows a case-insensitive collation.
                    return new Pieza { Sal = u + "(" + Expr(t, a, b, pt, null) + ")", Texto = true };
                case "COALESCE":
                    return new Pieza { Sal = u + "(" + Expr(t, a, b, pt, null) + ")", Texto = Texto(t, args, pt) };
                case "SUM": case "MIN": case "MAX": case "AVG":
                    {
                        // El resultado conserva el tipo declarado de la columna agregada (SUM de MONEY es MONEY).
                        Tok col = b - 1 >= a && (t[b - 1].T == TT.Cita || t[b - 1].T == TT.Nombre) ? t[b - 1] : null;
                        string tipoAgr = col != null && (b - a == 1 || b - a == 3 && t[a + 1].S == ".") ? TipoColumna(col.S) : null;
                        // On an integer column, SQLite's avg returns a fractional result, while
                        // SQL Server's AVG keeps the integer type: the average of 1 and 2 is 1.5
                        // here and 1 there.
                        return new Pieza { Sal = u + "(" + Expr(t, a, b, pt, null) + ")", TipoConv = tipoAgr, Texto = tipoAgr != null && TiposTexto.Contains(TipoBase(tipoAgr)) };
                    }
                case "COUNT":
                    return new Pieza { Sal = u + "(" + Expr(t, a, b, pt, null) + ")", TipoConv = "int" };
                case "COUNT_BIG":
                    return new Pieza { Sal = "COUNT(" + Expr(t, a, b, pt, null) + ")", TipoConv = "bigint" };
                case "NEWID": case "STUFF": case "PATINDEX": case "DATENAME": case "FORMAT": case "STR": case "SPACE": case "REPLICATE":
                case "ISNUMERIC": case "ISDATE": case "OBJECT_ID": case "DB_NAME": case "SUSER_SNAME": case "USER_NAME": case "HOST_NAME":
                    throw new ErrorTraduccion("No admitido: función " + nombre.S);
                default:
                    // Funciones comunes (SUM, MAX, ABS, ROUND…), nombres de tabla con lista de columnas, IN (…), EXISTS (…), OVER (…).
                    string n = nombre.T == TT.Cita ? "\"" + nombre.S + "\"" : nombre.S;
                    return new Pieza { Sal = n + "(" + Expr(t, a, b, pt, null) + ")", Frontera = Fronteras.Contains(nombre.S) };
            }
        }

        static int Aridad2(List<(int, int)> args, int n, Tok nombre)
        {
            if (args.Count != n) throw new ErrorTraduccion("Número de argumentos de " + nombre.S);
            return n;
        }

        bool Texto(List<Tok> t, List<(int, int)> args, Dictionary<string, bool> pt) =>
            args.Any(g => t.Skip(g.Item1).Take(g.Item2 - g.Item1).Any(x => x.T == TT.Cadena || (x.T == TT.Param && pt.TryGetValue(x.S, out bool v) && v) || (x.T == TT.Cita && ColumnaTexto(x.S))));

        #endregion
    }
}
