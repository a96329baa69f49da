// Sustituto de SQL Server: la parte del protocolo TDS 7.4 (MS-TDS) que usan el SqlClient de Mono y LINQ to SQL.
// PRELOGIN sin cifrado, LOGIN7, lotes SQL, RPC sp_executesql, transacciones, resultados y errores.
using System.Data;
using System.Globalization;
using System.Numerics;
using System.Text;
using Microsoft.Data.Sqlite;

namespace ServidorSQL
{
    /// <summary>Una conexión TDS de un cliente, con su conexión SQLite y su traductor.</summary>
    public class SesionTds
    {
        #region Constantes

        const byte PaqLote = 1, PaqRpc = 3, PaqRespuesta = 4, PaqAtencion = 6, PaqTransaccion = 14, PaqLogin7 = 16, PaqPrelogin = 18;
        const ushort HechoMas = 0x01, HechoError = 0x02, HechoCuenta = 0x10, HechoAtencion = 0x20;
        static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        const string FormatoSqlite = "yyyy-MM-dd HH:mm:ss.fff";

        enum TipoCol { Int, Bit, Float, Real, Fecha, Decimal, Money, Guid, Texto, Binario }

        #endregion

        #region Estado

        readonly Stream _red;
        readonly SqliteConnection _con;
        readonly Traductor _trad;
        long _idTransaccion;
        bool _enTransaccion;
        int _tamPaquete = 4096;
        static readonly bool Traza = Environment.GetEnvironmentVariable("SERVIDORSQL_TRAZA") == "1";

        public SesionTds(Stream red, SqliteConnection con)
        {
            _red = red;
            _con = con;
            _trad = new Traductor(con);
        }

        #endregion

        #region Bucle de mensajes

        /// <summary>Lee mensajes hasta que el cliente cierra.</summary>
        public void Atender()
        {
            while (true)
            {
                byte tipo, estado;
                byte[] msg = LeerMensaje(out tipo, out estado);
                if (msg == null) return;
                if ((estado & 0x18) != 0) _trad.Reiniciar();
                var r = new Escritor();
                switch (tipo)
                {
                    case PaqPrelogin: Prelogin(r); break;
                    case PaqLogin7: Login(msg, r); break;
                    case PaqLote: Lote(msg, r); break;
                    case PaqRpc: Rpc(msg, r); break;
                    case PaqTransaccion: Transaccion(msg, r); break;
                    // An attention is only acknowledged: each request runs to completion before
                    // the next message is read, so nothing is cancelled, whereas SQL Server stops
                    // the running batch.
                    case PaqAtencion: r.Hecho(0xFD, HechoAtencion, 0, 0); break;
                    default:
                        r.Error(0, "Tipo de paquete TDS no admitido: " + tipo);
                        r.Hecho(0xFD, HechoError, 0, 0);
                        break;
                }
                Enviar(r.Bytes());
            }
        }

        byte[] LeerMensaje(out byte tipo, out byte estado)
        {
            var ms = new MemoryStream();
            var cab = new byte[8];
            tipo = 0; estado = 0;
            while (true)
            {
                if (!LeerTodo(cab, 8)) return null;
                tipo = cab[0]; estado = cab[1];
                int lon = (cab[2] << 8) | cab[3];
                var datos = new byte[lon - 8];
                if (!LeerTodo(datos, datos.Length)) return null;
                ms.Write(datos, 0, datos.Length);
                if ((cab[1] & 0x01) != 0) return ms.ToArray();
            }
        }

        bool LeerTodo(byte[] b, int n)
        {
            int l = 0;
            while (l < n)
            {
                int k = _red.Read(b, l, n - l);
                if (k <= 0) return false;
                l += k;
            }
            return true;
        }

        void Enviar(byte[] datos)
        {
            // Packets sent never exceed 4096 bytes, even when a larger size was agreed at login,
            // whereas SQL Server fills packets up to the agreed size.
            int max = Math.Min(_tamPaquete, 4096) - 8, pos = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, datos.Length - pos);
                bool ultimo = pos + n >= datos.Length;
                var p = new byte[n + 8];
                p[0] = PaqRespuesta; p[1] = (byte)(ultimo ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                p[4] = 0; p[5] = 0x33; p[6] = id++; p[7] = 0;
                Buffer.BlockCopy(datos, pos, p, 8, n);
                _red.Write(p, 0, p.Length);
                pos += n;
            } while (pos < datos.Length);
            _red.Flush();
        }

        #endregion

        #region Inicio de sesión

        static void Prelogin(Escritor r)
        {
            // VERSION(6) ENCRYPTION(1)=NOT_SUP INSTOPT(1) THREADID(0) MARS(1)
            byte[] opciones = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
                                10, 50, 0x06, 0x40, 0, 0, 2, 0, 0 };
            // The reply marks encryption as not supported, so the session always runs unencrypted,
            // unlike SQL Server, which can negotiate TLS.
            r.B(opciones);
        }

        /// <summary>
        /// The user name and password in LOGIN7 are never read, so any login succeeds, unlike SQL
        /// Server, which checks credentials and rejects a failed login.
        /// </summary>
        void Login(byte[] m, Escritor r)
        {
            _tamPaquete = Math.Max(512, BitConverter.ToInt32(m, 8));
            int ofBd = BitConverter.ToUInt16(m, 68), lonBd = BitConverter.ToUInt16(m, 70);
            // Any database name is accepted and echoed back, unlike SQL Server, which rejects a
            // login naming a database that does not exist.
            string bd = lonBd > 0 ? Encoding.Unicode.GetString(m, ofBd, lonBd * 2) : "PelveBex";
            r.CambioEntorno(1, bd, "master");
            var col = new Escritor();
            col.U8(7); col.U8(5); col.B(Intercalacion); col.U8(0);
            r.U8(0xE3); r.U16((ushort)col.Largo); r.B(col.Bytes());
            r.CambioEntorno(2, "us_english", "");
            var ack = new Escritor();
            // The acknowledgement always reports the same fixed product name and version bytes
            // rather than those of a running server.
            ack.U8(1); ack.B(new byte[] { 0x74, 0, 0, 4 }); ack.BVar("Microsoft SQL Server"); ack.B(new byte[] { 10, 50, 0x06, 0x40 });
            r.U8(0xAD); r.U16((ushort)ack.Largo); r.B(ack.Bytes());
            r.CambioEntorno(4, _tamPaquete.ToString(CultureInfo.InvariantCulture), "4096");
            r.Hecho(0xFD, 0, 0, 0);
        }

        #endregion

        #region Peticiones

        static int SaltarCabeceras(byte[] m) => BitConverter.ToInt32(m, 0);

        void Lote(byte[] m, Escritor r)
        {
            int ini = SaltarCabeceras(m);
            string sql = Encoding.Unicode.GetString(m, ini, m.Length - ini);
            Ejecutar(sql, null, r, false);
        }

        void Rpc(byte[] m, Escritor r)
        {
            var l = new Lector(m, SaltarCabeceras(m));
            while (l.Pos < m.Length)
            {
                ushort lonNombre = l.U16();
                string proc;
                if (lonNombre == 0xFFFF) proc = l.U16() == 10 ? "sp_executesql" : "procedimiento número";
                else proc = l.Texto(lonNombre);
                l.U16(); // opciones
                var valores = new List<(string, object, bool)>();
                while (l.Pos < m.Length && m[l.Pos] != 0x80 && m[l.Pos] != 0xFF && m[l.Pos] != 0xFE)
                {
                    string nombre = l.Texto(l.U8());
                    l.U8(); // estado (salida)
                    valores.Add(LeerParametro(l, nombre));
                }
                // Only sp_executesql is run; every other procedure, by name or by number, gets an
                // error here, while SQL Server runs any stored procedure that exists.
                if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || valores.Count == 0 || !(valores[0].Item2 is string))
                {
                    r.Error(2812, "No admitido: procedimiento almacenado '" + proc + "'");
                    r.Hecho(0xFE, HechoError, 0, 0);
                }
                else
                {
                    var pars = new List<(string, object, bool)>();
                    for (int i = 2; i < valores.Count; i++) pars.Add(valores[i]);
                    bool ok = Ejecutar((string)valores[0].Item2, pars, r, true);
                    r.U8(0x79); r.I32(ok ? 0 : -6);
                    r.Hecho(0xFE, (ushort)(ok ? 0 : HechoError), 0, 0);
                }
                if (l.Pos < m.Length) l.U8();
            }
        }

        void Transaccion(byte[] m, Escritor r)
        {
            int p = SaltarCabeceras(m);
            ushort tipo = BitConverter.ToUInt16(m, p);
            try
            {
                switch (tipo)
                {
                    case 5: // TM_BEGIN_XACT
                        SqlDirecto("BEGIN IMMEDIATE");
                        _enTransaccion = true;
                        _idTransaccion++;
                        r.U8(0xE3); r.U16(11); r.U8(8); r.U8(8); r.I64(_idTransaccion); r.U8(0);
                        break;
                    case 7: case 8: // TM_COMMIT_XACT / TM_ROLLBACK_XACT
                        if (_enTransaccion) SqlDirecto(tipo == 7 ? "COMMIT" : "ROLLBACK");
                        _enTransaccion = false;
                        r.U8(0xE3); r.U16(11); r.U8((byte)(tipo == 7 ? 9 : 10)); r.U8(0); r.U8(8); r.I64(_idTransaccion);
                        break;
                    // Only begin, commit and rollback are handled; other transaction manager
                    // requests, such as savepoints, are refused here, unlike SQL Server.
                    default:
                        r.Error(0, "No admitido: petición de transacción " + tipo);
                        r.Hecho(0xFD, HechoError, 0, 0);
                        return;
                }
                r.Hecho(0xFD, 0, 0, 0);
            }
            catch (SqliteException ex)
            {
                r.Error(1205, ex.Message);
                r.Hecho(0xFD, HechoError, 0, 0);
            }
        }

        void SqlDirecto(string sql)
        {
            using (var c = _con.CreateCommand()) { c.CommandText = sql; c.ExecuteNonQuery(); }
        }

        #endregion

        #region Ejecución

        /// <summary>Ejecuta un lote traducido sentencia a sentencia; se detiene en el primer error.</summary>
        bool Ejecutar(string lote, List<(string, object, bool)> pars, Escritor r, bool enProc)
        {
            byte fin = enProc ? (byte)0xFF : (byte)0xFD;
            var textos = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            if (pars != null) foreach (var p in pars) textos[p.Item1] = p.Item3;
            List<Sentencia> sentencias = _trad.Traducir(lote, textos);
            if (sentencias.Count == 0) { r.Hecho(fin, 0, 0, 0); return true; }
            for (int k = 0; k < sentencias.Count; k++)
            {
                Sentencia s = sentencias[k];
                ushort mas = (ushort)(k < sentencias.Count - 1 || enProc ? HechoMas : 0);
                if (s.Error != null)
                {
                    // Every translation failure is reported with the same error number whatever
                    // its cause, whereas SQL Server gives a specific number for each kind of
                    // error.
                    r.Error(102, s.Error);
                    r.Hecho(fin, HechoError, 0, 0);
                    return false;
                }
                if (s.Sql == null) { r.Hecho(fin, mas, 0, 0); continue; }
                try
                {
                    using (var cmd = _con.CreateCommand())
                    {
                        cmd.CommandText = s.Sql;
                        if (Traza) Console.Error.WriteLine("SQL: " + s.Sql);
                        if (pars != null)
                            foreach (var p in pars)
                                if (s.Sql.IndexOf(p.Item1, StringComparison.OrdinalIgnoreCase) >= 0) cmd.Parameters.AddWithValue(p.Item1, p.Item2 ?? DBNull.Value);
                        using (var lec = cmd.ExecuteReader())
                        {
                            if (lec.FieldCount > 0)
                            {
                                s.TipoDeclarado = _trad.TipoDeclarado;
                                long filas = Resultado(lec, s, r);
                                r.Hecho(fin, (ushort)(mas | (_trad.SinRecuento ? 0 : HechoCuenta)), 0xC1, filas);
                            }
                            else
                            {
                                int n = lec.RecordsAffected;
                                bool cuenta = n >= 0 && !_trad.SinRecuento && !s.EsDdl && !s.Sql.StartsWith("BEGIN") && s.Sql != "COMMIT" && s.Sql != "ROLLBACK";
                                r.Hecho(fin, (ushort)(mas | (cuenta ? HechoCuenta : 0)), 0, cuenta ? n : 0);
                            }
                        }
                    }
                    if (s.EsDdl) _trad.OlvidarColumnas();
                }
                catch (Exception ex) when (ex is SqliteException || ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    // Errors carry one of two fixed numbers chosen only by exception type, not the
                    // specific numbers SQL Server gives for each condition.
                    r.Error(ex is SqliteException ? 208 : 241, ex.Message + " [" + s.Sql + "]");
                    r.Hecho(fin, HechoError, 0, 0);
                    return false;
                }
            }
            return true;
        }

        /// <summary>Escribe COLMETADATA y las filas; los tipos siguen a los declarados en las columnas.</summary>
        long Resultado(SqliteDataReader lec, Sentencia s, Escritor r)
        {
            int n = lec.FieldCount;
            var filas = new List<object[]>();
            var decl = new string[n];
            while (lec.Read())
            {
                var f = new object[n];
                lec.GetValues(f);
                filas.Add(f);
                if (filas.Count == 1) for (int i = 0; i < n; i++) decl[i] = lec.GetDataTypeName(i);
            }
            if (filas.Count == 0) for (int i = 0; i < n; i++) try { decl[i] = lec.GetDataTypeName(i); } catch (InvalidOperationException) { }

            // GetDataTypeName quita "(p,s)": la escala de DECIMAL se lee de la declaración de la tabla.
            DataTable esquema = null;
            for (int i = 0; i < n; i++)
                if (decl[i] == "DECIMAL" || decl[i] == "NUMERIC")
                {
                    esquema ??= lec.GetSchemaTable();
                    decl[i] = s.TipoDeclarado?.Invoke(esquema.Rows[i]["BaseTableName"] as string, esquema.Rows[i]["BaseColumnName"] as string) ?? decl[i];
                }
            var tipos = new (TipoCol, byte, byte)[n];
            r.U8(0x81); r.U16((ushort)n);
            for (int i = 0; i < n; i++)
            {
                string nombre = lec.GetName(i);
                string d = decl[i];
                if (d == null || d == "INTEGER" || d == "REAL" || d == "TEXT" || d == "BLOB")
                    d = s.Pistas.TryGetValue(nombre, out string pista) ? pista : Inferir(filas, i);
                tipos[i] = TipoDe(d);
                // Every column gets the same fixed user type and flags whatever its real
                // nullability, while SQL Server reports each column's own flags.
                r.I32(0); r.U16(0x0009);
                switch (tipos[i].Item1)
                {
                    case TipoCol.Int: r.U8(0x26); r.U8(tipos[i].Item2); break;
                    case TipoCol.Bit: r.U8(0x68); r.U8(1); break;
                    case TipoCol.Float: r.U8(0x6D); r.U8(8); break;
                    case TipoCol.Real: r.U8(0x6D); r.U8(4); break;
                    case TipoCol.Fecha: r.U8(0x6F); r.U8(8); break;
                    case TipoCol.Decimal: r.U8(0x6A); r.U8(17); r.U8(tipos[i].Item2); r.U8(tipos[i].Item3); break;
                    case TipoCol.Money: r.U8(0x6E); r.U8(8); break;
                    case TipoCol.Guid: r.U8(0x24); r.U8(16); break;
                    // Text columns are always sent as Unicode max-length types and binary ones as
                    // max-length varbinary, instead of the declared lengths SQL Server reports.
                    case TipoCol.Texto: r.U8(0xE7); r.U16(0xFFFF); r.B(Intercalacion); break;
                    case TipoCol.Binario: r.U8(0xA5); r.U16(0xFFFF); break;
                }
                r.BVar(nombre);
            }
            foreach (var f in filas)
            {
                r.U8(0xD1);
                for (int i = 0; i < n; i++) Valor(r, tipos[i], f[i]);
            }
            return filas.Count;
        }

        static string Inferir(List<object[]> filas, int i)
        {
            string t = null;
            foreach (var f in filas)
            {
                object v = f[i];
                if (v is DBNull) continue;
                if (v is double) return "float";
                if (v is string) return "nvarchar";
                if (v is byte[]) return "varbinary";
                if (v is long l) t = (l > int.MaxValue || l < int.MinValue) ? "bigint" : (t ?? "int");
            }
            return t ?? "int";
        }

        static (TipoCol, byte, byte) TipoDe(string decl)
        {
            string d = decl.ToUpperInvariant();
            string b = System.Text.RegularExpressions.Regex.Replace(d, @"\s*\(.*", "").Trim();
            switch (b)
            {
                case "INT": case "INTEGER": return (TipoCol.Int, 4, 0);
                case "BIGINT": return (TipoCol.Int, 8, 0);
                case "SMALLINT": return (TipoCol.Int, 2, 0);
                case "TINYINT": return (TipoCol.Int, 1, 0);
                case "BIT": return (TipoCol.Bit, 1, 0);
                case "FLOAT": case "DOUBLE": return (TipoCol.Float, 8, 0);
                case "REAL": return (TipoCol.Real, 4, 0);
                // DATE, DATETIME2 and SMALLDATETIME columns are all sent as 8-byte DATETIME,
                // losing their own types and DATETIME2 precision, unlike SQL Server.
                case "DATETIME": case "SMALLDATETIME": case "DATETIME2": case "DATE": return (TipoCol.Fecha, 8, 0);
                case "MONEY": case "SMALLMONEY": return (TipoCol.Money, 8, 0);
                case "DECIMAL": case "NUMERIC":
                    var m = System.Text.RegularExpressions.Regex.Match(d, @"\((\d+)\s*(?:,\s*(\d+))?\)");
                    return (TipoCol.Decimal, (byte)(m.Success ? int.Parse(m.Groups[1].Value) : 18), (byte)(m.Success && m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0));
                case "UNIQUEIDENTIFIER": return (TipoCol.Guid, 16, 0);
                case "VARBINARY": case "BINARY": case "IMAGE": case "TIMESTAMP": case "ROWVERSION": case "BLOB": return (TipoCol.Binario, 0, 0);
                default: return (TipoCol.Texto, 0, 0);
            }
        }

        static void Valor(Escritor r, (TipoCol, byte, byte) tipo, object v)
        {
            bool nulo = v == null || v is DBNull;
            var ci = CultureInfo.InvariantCulture;
            switch (tipo.Item1)
            {
                case TipoCol.Int:
                    if (nulo) { r.U8(0); break; }
                    long l = Convert.ToInt64(v is double dd ? Math.Truncate(dd) : v, ci);
                    r.U8(tipo.Item2);
                    if (tipo.Item2 == 8) r.I64(l); else if (tipo.Item2 == 4) r.I32(checked((int)l)); else if (tipo.Item2 == 2) r.U16((ushort)checked((short)l)); else r.U8(checked((byte)l));
                    break;
                case TipoCol.Bit:
                    if (nulo) { r.U8(0); break; }
                    r.U8(1);
                    r.U8((byte)(v is string sb ? (sb.Equals("true", StringComparison.OrdinalIgnoreCase) || sb == "1" ? 1 : 0) : (Convert.ToDouble(v, ci) != 0 ? 1 : 0)));
                    break;
                case TipoCol.Float:
                    if (nulo) { r.U8(0); break; }
                    r.U8(8); r.B(BitConverter.GetBytes(Convert.ToDouble(v, ci)));
                    break;
                case TipoCol.Real:
                    if (nulo) { r.U8(0); break; }
                    r.U8(4); r.B(BitConverter.GetBytes(Convert.ToSingle(v, ci)));
                    break;
                case TipoCol.Fecha:
                    if (nulo) { r.U8(0); break; }
                    DateTime f = v is string sf ? DateTime.Parse(sf, ci, DateTimeStyles.None) : throw new InvalidCastException("Valor no es fecha: " + v);
                    int dias = (f.Date - new DateTime(1900, 1, 1)).Days;
                    uint tics = (uint)Math.Round(f.TimeOfDay.TotalMilliseconds * 0.3);
                    r.U8(8); r.I32(dias); r.I32((int)tics);
                    break;
                case TipoCol.Money:
                    if (nulo) { r.U8(0); break; }
                    long mo = (long)Math.Round(Convert.ToDecimal(v, ci) * 10000m);
                    r.U8(8); r.I32((int)(mo >> 32)); r.I32((int)(mo & 0xFFFFFFFF));
                    break;
                case TipoCol.Decimal:
                    if (nulo) { r.U8(0); break; }
                    decimal de = Math.Round(Convert.ToDecimal(v, ci), tipo.Item3);
                    var ent = new BigInteger(Math.Abs(de) * (decimal)Math.Pow(10, tipo.Item3));
                    var bytes = new byte[16];
                    byte[] eb = ent.ToByteArray();
                    Buffer.BlockCopy(eb, 0, bytes, 0, Math.Min(16, eb.Length));
                    r.U8(17); r.U8((byte)(de < 0 ? 0 : 1)); r.B(bytes);
                    break;
                case TipoCol.Guid:
                    if (nulo) { r.U8(0); break; }
                    Guid g = v is byte[] gb ? new Guid(gb) : Guid.Parse(Convert.ToString(v, ci));
                    r.U8(16); r.B(g.ToByteArray());
                    break;
                case TipoCol.Texto:
                    if (nulo) { r.I64(-1); break; }
                    string s = v is byte[] bt ? Encoding.UTF8.GetString(bt) : v is double dv ? dv.ToString("R", ci) : Convert.ToString(v, ci);
                    r.Plp(Encoding.Unicode.GetBytes(s));
                    break;
                case TipoCol.Binario:
                    if (nulo) { r.I64(-1); break; }
                    r.Plp(v is byte[] bb ? bb : throw new InvalidCastException("Valor no es binario: " + v));
                    break;
            }
        }

        #endregion

        #region Parámetros

        /// <summary>Lee un parámetro RPC (TYPE_INFO y valor) y lo pasa al valor que guarda SQLite.</summary>
        static (string, object, bool) LeerParametro(Lector l, string nombre)
        {
            byte t = l.U8();
            object v;
            bool texto = false;
            int lon;
            switch (t)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
                    l.U8();
                    lon = l.U8();
                    v = lon == 0 ? null : Fijo(t, l.Bytes(lon));
                    break;
                case 0x30: v = Fijo(0x26, l.Bytes(1)); break;
                case 0x34: v = Fijo(0x26, l.Bytes(2)); break;
                case 0x38: v = Fijo(0x26, l.Bytes(4)); break;
                case 0x7F: v = Fijo(0x26, l.Bytes(8)); break;
                case 0x32: v = Fijo(0x68, l.Bytes(1)); break;
                case 0x3E: v = Fijo(0x6D, l.Bytes(8)); break;
                case 0x3B: v = Fijo(0x6D, l.Bytes(4)); break;
                case 0x3D: v = Fijo(0x6F, l.Bytes(8)); break;
                case 0x3C: v = Fijo(0x6E, l.Bytes(8)); break;
                case 0x1F: v = null; break;
                case 0x6A: case 0x6C: // DECIMALN NUMERICN
                    {
                        l.U8(); l.U8(); byte escala = l.U8();
                        lon = l.U8();
                        if (lon == 0) { v = null; break; }
                        byte signo = l.U8();
                        var mag = new BigInteger(l.Bytes(lon - 1).Concat(new byte[] { 0 }).ToArray());
                        // Decimal parameters become double here, so digits beyond double precision
                        // are lost, while SQL Server keeps them exact.
                        double d = (double)mag / Math.Pow(10, escala);
                        v = signo == 0 ? -d : d;
                        break;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD: // (N)VARCHAR (N)CHAR VARBINARY BINARY
                    {
                        ushort max = l.U16();
                        bool binario = t == 0xA5 || t == 0xAD;
                        if (!binario) l.Bytes(5);
                        byte[] datos;
                        if (max == 0xFFFF) datos = l.Plp();
                        else { ushort n = l.U16(); datos = n == 0xFFFF ? null : l.Bytes(n); }
                        if (datos == null) v = null;
                        else if (binario) v = datos;
                        else v = t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(datos) : Encoding.Latin1.GetString(datos);
                        texto = !binario;
                        break;
                    }
                case 0x63: case 0x23: case 0x22: // NTEXT TEXT IMAGE
                    {
                        l.I32();
                        if (t != 0x22) l.Bytes(5);
                        int n = l.I32();
                        byte[] datos = n < 0 ? null : l.Bytes(n);
                        v = datos == null ? null : t == 0x22 ? datos : t == 0x63 ? Encoding.Unicode.GetString(datos) : (object)Encoding.Latin1.GetString(datos);
                        texto = t != 0x22;
                        break;
                    }
                case 0xF1: // XML
                    {
                        // XML typed by a schema collection is refused here, though SQL Server
                        // accepts it.
                        if (l.U8() != 0) throw new InvalidDataException("XML con esquema no admitido");
                        byte[] datos = l.Plp();
                        v = datos == null ? null : Encoding.Unicode.GetString(datos).TrimStart('\uFEFF');
                        texto = true;
                        break;
                    }
                case 0x28: case 0x29: case 0x2A: case 0x2B: // DATE TIME DATETIME2 DATETIMEOFFSET
                    {
                        byte escala = t == 0x28 ? (byte)0 : l.U8();
                        lon = l.U8();
                        if (lon == 0) { v = null; break; }
                        byte[] b = l.Bytes(lon);
                        int lonHora = t == 0x28 ? 0 : (escala <= 2 ? 3 : escala <= 4 ? 4 : 5);
                        long unidades = 0;
                        for (int i = lonHora - 1; i >= 0; i--) unidades = (unidades << 8) | b[i];
                        TimeSpan hora = TimeSpan.FromTicks(unidades * (long)Math.Pow(10, 7 - escala));
                        if (t == 0x29) { v = hora.ToString(@"hh\:mm\:ss\.fff"); break; }
                        int dias = b[lonHora] | (b[lonHora + 1] << 8) | (b[lonHora + 2] << 16);
                        DateTime f = new DateTime(1, 1, 1).AddDays(dias).Add(hora);
                        // The offset is applied and then dropped, so a DATETIMEOFFSET arrives as a
                        // local time without its offset, unlike SQL Server, which keeps the
                        // offset.
                        if (t == 0x2B) f = f.AddMinutes(BitConverter.ToInt16(b, lonHora + 3));
                        v = f.ToString(FormatoSqlite, CultureInfo.InvariantCulture);
                        break;
                    }
                default:
                    // Other types, such as table-valued or sql_variant parameters, throw here and
                    // end the session, while SQL Server accepts them.
                    throw new InvalidDataException("Tipo de parámetro TDS no admitido: 0x" + t.ToString("X2"));
            }
            return (nombre, v, texto);
        }

        static object Fijo(byte t, byte[] b)
        {
            switch (t)
            {
                case 0x26: return b.Length == 1 ? b[0] : b.Length == 2 ? BitConverter.ToInt16(b, 0) : b.Length == 4 ? BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
                case 0x68: return b[0] != 0 ? 1L : 0L;
                case 0x6D: return b.Length == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                case 0x6E:
                    long mo = b.Length == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                    return mo / 10000.0;
                case 0x6F:
                    DateTime f = b.Length == 4
                        ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
                    return f.ToString(FormatoSqlite, CultureInfo.InvariantCulture);
                case 0x24: return new Guid(b).ToString().ToUpperInvariant();
                default: throw new InvalidDataException("Tipo fijo no admitido");
            }
        }

        #endregion
    }

    /// <summary>Lectura de un mensaje TDS (little endian).</summary>
    public class Lector
    {
        readonly byte[] _b;
        public int Pos;
        public Lector(byte[] b, int pos) { _b = b; Pos = pos; }
        public byte U8() => _b[Pos++];
        public ushort U16() { ushort v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(_b, Pos, r, 0, n); Pos += n; return r; }
        public string Texto(int caracteres) => Encoding.Unicode.GetString(Bytes(caracteres * 2));

        /// <summary>Valor PLP (partido en trozos); null si es NULL.</summary>
        public byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(_b, Pos); Pos += 8;
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int n = I32();
                if (n == 0) return ms.ToArray();
                ms.Write(_b, Pos, n); Pos += n;
            }
        }
    }

    /// <summary>Escritura de los símbolos de una respuesta TDS.</summary>
    public class Escritor
    {
        readonly MemoryStream _m = new MemoryStream();
        public int Largo => (int)_m.Length;
        public byte[] Bytes() => _m.ToArray();
        public void U8(byte v) => _m.WriteByte(v);
        public void B(byte[] b) => _m.Write(b, 0, b.Length);
        public void U16(ushort v) => B(BitConverter.GetBytes(v));
        public void I32(int v) => B(BitConverter.GetBytes(v));
        public void I64(long v) => B(BitConverter.GetBytes(v));
        public void BVar(string s) { U8((byte)s.Length); B(Encoding.Unicode.GetBytes(s)); }
        public void UsVar(string s) { U16((ushort)s.Length); B(Encoding.Unicode.GetBytes(s)); }

        public void Plp(byte[] d)
        {
            I64(d.Length);
            if (d.Length > 0) { I32(d.Length); B(d); }
            I32(0);
        }

        public void Hecho(byte token, ushort estado, ushort orden, long filas)
        {
            U8(token); U16(estado); U16(orden); I64(filas);
        }

        public void CambioEntorno(byte tipo, string nuevo, string viejo)
        {
            U8(0xE3);
            U16((ushort)(3 + 2 * (nuevo.Length + viejo.Length)));
            U8(tipo); BVar(nuevo); BVar(viejo);
        }

        /// <summary>Símbolo ERROR de gravedad 16 (el cliente lanza SqlException).</summary>
        public void Error(int numero, string texto)
        {
            if (texto.Length > 4000) texto = texto.Substring(0, 4000);
            var e = new Escritor();
            e.I32(numero); e.U8(1); e.U8(16); e.UsVar(texto); e.BVar("ServidorSQL"); e.BVar(""); e.I32(1);
            U8(0xAA); U16((ushort)e.Largo); B(e.Bytes());
        }
    }
}
