// Sustituto de SQL Server: programa que escucha TDS en 127.0.0.1 y ejecuta las sentencias en SQLite.
// No es un SQL Server: solo atiende lo que el cliente SqlClient de Mono y LINQ to SQL envían al proyecto.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace ServidorSQL
{
    /// <summary>
    /// Arranque: lee los argumentos, prepara la base de datos y atiende cada conexión en su propia tarea.
    /// </summary>
    public static class Program
    {
        #region Arranque

        /// <summary>Uso: ServidorSQL [--puerto 14330] --bd fichero.db [--esquema Esquema.sql]</summary>
        public static int Main(string[] args)
        {
            // The default port and database file are fixed values of this program; the database
            // file is always a SQLite file, not a SQL Server database.
            int puerto = 14330;
            string bd = "pelvebex.db", esquema = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--puerto": puerto = int.Parse(args[i + 1]); break;
                    case "--bd": bd = args[i + 1]; break;
                    case "--esquema": esquema = args[i + 1]; break;
                    default: Console.Error.WriteLine("Argumento desconocido: " + args[i]); return 2;
                }
            }
            string cadena = new SqliteConnectionStringBuilder { DataSource = Path.GetFullPath(bd) }.ToString();
            try
            {
                using (var con = AbrirConexion(cadena))
                {
                    using (var cmd = con.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA journal_mode=WAL";
                        cmd.ExecuteNonQuery();
                        cmd.CommandText = "SELECT count(*) FROM sqlite_master";
                        bool vacia = Convert.ToInt64(cmd.ExecuteScalar()) == 0;
                        if (vacia && esquema != null)
                            AplicarEsquema(con, esquema);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error preparando la base de datos: " + ex.Message);
                return 1;
            }

            // Listens only on the loopback interface, so only local clients can connect, unlike
            // SQL Server, which can accept remote connections.
            var escucha = new TcpListener(IPAddress.Loopback, puerto);
            escucha.Start();
            Console.WriteLine("ServidorSQL escuchando en 127.0.0.1:" + puerto + " (" + bd + ")");
            while (true)
            {
                TcpClient cliente = escucha.AcceptTcpClient();
                Task.Run(() =>
                {
                    try
                    {
                        // Every session opens the same SQLite file whatever database the client
                        // names at login, unlike SQL Server, which opens the database it names.
                        using (cliente)
                        using (var con = AbrirConexion(cadena))
                            new SesionTds(cliente.GetStream(), con).Atender();
                    }
                    catch (Exception ex) when (ex is IOException || ex is SocketException || ex is EndOfStreamException) { }
                    catch (Exception ex) { Console.Error.WriteLine("Sesión terminada por error: " + ex); }
                });
            }
        }

        /// <summary>Abre una conexión SQLite con la intercalación TSQL (sin mayúsculas ni espacios finales).</summary>
        public static SqliteConnection AbrirConexion(string cadena)
        {
            var con = new SqliteConnection(cadena);
            con.Open();
            con.CreateCollation("TSQL", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
            con.CreateFunction("upper", (string s) => s?.ToUpperInvariant());
            con.CreateFunction("lower", (string s) => s?.ToLowerInvariant());
            using (var cmd = con.CreateCommand())
            {
                cmd.CommandText = "PRAGMA busy_timeout=10000";
                cmd.ExecuteNonQuery();
            }
            return con;
        }

        /// <summary>Aplica un guion T-SQL dividido por líneas GO; se detiene en el primer error.</summary>
        static void AplicarEsquema(SqliteConnection con, string ruta)
        {
            var traductor = new Traductor(con);
            var lotes = new List<string>();
            var actual = new StringBuilder();
            foreach (string linea in File.ReadAllLines(ruta))
            {
                if (linea.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase)) { lotes.Add(actual.ToString()); actual.Clear(); }
                else actual.AppendLine(linea);
            }
            lotes.Add(actual.ToString());
            using (var tx = con.BeginTransaction())
            {
                foreach (string lote in lotes)
                {
                    foreach (Sentencia s in traductor.Traducir(lote, null))
                    {
                        if (s.Error != null) throw new Exception(s.Error + "\n" + lote);
                        if (s.Sql == null) continue;
                        using (var cmd = con.CreateCommand())
                        {
                            cmd.Transaction = tx;
                            cmd.CommandText = s.Sql;
                            try { cmd.ExecuteNonQuery(); }
                            catch (SqliteException ex) { throw new Exception(ex.Message + "\n" + s.Sql); }
                        }
                        if (s.EsDdl) traductor.OlvidarColumnas();
                    }
                }
                tx.Commit();
            }
            Console.WriteLine("Esquema aplicado: " + ruta);
        }

        #endregion
    }
}
