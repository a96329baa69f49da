/*
 * Tests the database layer. BDTests checks the built-in version 1 schema script and
 * LINQToDataTable without any server. ServidorSQLPrueba builds the ServidorSQL program with
 * dotnet, starts it on a free loopback port over a temporary database seeded from Esquema.sql, and
 * rewrites the ConexionBD setting so every later BDDataContext connects there. xUnit creates that
 * fixture once for the "ServidorSQL" collection and hands it to BDServidorTests, so all of its
 * tests share one database and see each other's leftover rows. Tests that need isolation use
 * random IDs or fresh data contexts, and clean up where it matters.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System;
using System.Data;
using System.Data.SqlClient;
using PelveBex;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Clases.Areas.PGSesion;
using Aplicacion.InterfazBD;
using BD;
using Xunit;

namespace PelveBex.Tests
{
    public class BDTests
    {
        /// <summary>
        /// Valor is typed object so one list can hold a string in one row and an int in the next,
        /// which the LINQToDataTable test relies on.
        /// </summary>
        public class ParPrueba
        {
            public object Valor { get; set; }
            public string Texto { get; set; }
        }

        [Fact]
        public void Esquema_UsuarioAdmin_GuardaLaContraseñaComoLaComparaElLogin()
        {
            // PGSesion.ComprobarLogin compara Password con PGContraseña.Encriptar(contraseña).
            ScriptBD esquema = ScriptBD.ScriptsIncluidos().Single(s => s.Version == 1);
            // Both Single calls fail unless there is exactly one version 1 script and exactly one
            // batch inserting into PGT_Usuario.
            string alta = esquema.Lotes().Single(l => l.StartsWith("INSERT INTO PGT_Usuario "));

            // The seeded admin row must hold the login followed by the hash of "admin", the same
            // value ComprobarLogin produces and compares.
            Assert.Contains("N'admin', N'" + PGContraseña.Encriptar("admin") + "'", alta);
            // Hashing is case-sensitive, unlike the login lookup tested in Login_UsuarioInicial.
            Assert.NotEqual(PGContraseña.Encriptar("admin"), PGContraseña.Encriptar("Admin"));
        }

        [Fact]
        public void Esquema_NoTraeLicenciaNiTipoDesarrollador()
        {
            List<string> lotes = ScriptBD.ScriptsIncluidos().Single(s => s.Version == 1).Lotes();

            Assert.DoesNotContain(lotes, l => l.StartsWith("INSERT INTO PGT_Licencia"));
            Assert.DoesNotContain(lotes, l => l.Contains("FENBENIA_DEVELOPER"));
            // Lotes() returns already-split batches, so no batch may be a bare GO separator line.
            Assert.DoesNotContain(lotes, l => l.Trim().Equals("GO", System.StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void LINQToDataTable_ColumnasConElNombreDeLasPropiedades()
        {
            // Two rows whose Valor values have different runtime types, a string and an int.
            var tabla = BDDataContext.LINQToDataTable("valores", new List<ParPrueba> { new ParPrueba { Valor = "A", Texto = "A" }, new ParPrueba { Valor = 2, Texto = "B" } });

            Assert.Equal("valores", tabla.TableName);
            // Columns come out in property declaration order, and each is named after its
            // property.
            Assert.Equal(new[] { "Valor", "Texto" }, tabla.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("B", tabla.Rows[1]["Texto"]);
        }
    }

    /// <summary>
    /// Arranca el sustituto de SQL Server (stubs/ServidorSQL) en un puerto libre de 127.0.0.1 sobre una
    /// base de datos temporal creada con src/BD/Esquema.sql y apunta a él la cadena de conexión
    /// (BD.Properties.Settings.Default.ConexionBD), así que no depende de ningún otro servidor que
    /// escuche en 14330. Una vez por ejecución: la comparten las clases de la colección "ServidorSQL".
    /// </summary>
    public class ServidorSQLPrueba : IDisposable
    {
        /// <summary>
        /// Every process started here, both builds and servers, is killed in Dispose if still
        /// running.
        /// </summary>
        private readonly List<Process> _Procesos = new List<Process>();
        private readonly string _Raiz;
        /// <summary>
        /// A unique temporary folder per fixture, so parallel runs never share database files;
        /// Dispose deletes all of it.
        /// </summary>
        private readonly string _Datos = Path.Combine(Path.GetTempPath(), "ServidorSQL_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Stays null until the first Arrancar, which builds once; later calls reuse the built dll.
        /// </summary>
        private string _Programa;

        public ServidorSQLPrueba()
        {
            // Walks up from the test binaries until a folder holds PelveBex.sln; with no such
            // ancestor the path becomes null and Path.Combine throws.
            _Raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(_Raiz, "PelveBex.sln"))) _Raiz = Path.GetDirectoryName(_Raiz);
            int puerto = PuertoLibre();
            Arrancar(puerto, "pruebas.db", true);
            // Overwrites the setting in memory only, so every BDDataContext and AsSQLConnection
            // created later in this process uses this port; Pooling=false makes each connection
            // open anew.
            BD.Properties.Settings.Default["ConexionBD"] = "Data Source=127.0.0.1," + puerto + ";Initial Catalog=PelveBex;User ID=pelvebex;Password=pelvebex;Pooling=false";
        }

        /// <summary>Arranca otro sustituto sobre una base de datos vacía, sin esquema; devuelve su puerto.</summary>
        public int ArrancarVacio()
        {
            int puerto = PuertoLibre();
            // The port is part of the file name, so several empty servers in one run get distinct
            // database files.
            Arrancar(puerto, "vacia_" + puerto + ".db", false);
            return puerto;
        }

        private static int PuertoLibre()
        {
            // Port 0 lets the OS choose a free port, which is read back and released so the server
            // can bind it.
            var libre = new TcpListener(System.Net.IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((System.Net.IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            return puerto;
        }

        private void Arrancar(int puerto, string bd, bool conEsquema)
        {
            if (_Programa == null)
            {
                // Compilación incremental en una carpeta fija; las bases de datos, en una temporal.
                string salida = Path.Combine(_Raiz, "stubs", "ServidorSQL", "bin", "Pruebas");
                // Waits for the build to finish before the dll path is used.
                Ejecutar("build \"" + Path.Combine(_Raiz, "stubs", "ServidorSQL") + "\" -v q -o \"" + salida + "\"").WaitForExit();
                _Programa = Path.Combine(salida, "ServidorSQL.dll");
                Directory.CreateDirectory(_Datos);
            }
            // --esquema is passed only when conEsquema is true; otherwise the database starts with
            // no tables.
            _Procesos.Add(Ejecutar("\"" + _Programa + "\" --puerto " + puerto + " --bd \"" + Path.Combine(_Datos, bd) + "\""
                + (conEsquema ? " --esquema \"" + Path.Combine(_Raiz, "src", "BD", "Esquema.sql") + "\"" : "")));
            // Polls up to 300 times at 100 ms, so up to 30 seconds, and returns after that whether
            // or not the port answers.
            for (int i = 0; i < 300 && !Escucha(puerto); i++) System.Threading.Thread.Sleep(100);
        }

        private static Process Ejecutar(string argumentos)
        {
            // UseShellExecute false runs dotnet directly, as a child whose Process object can
            // later be killed.
            return Process.Start(new ProcessStartInfo("dotnet", argumentos) { UseShellExecute = false });
        }

        private static bool Escucha(int puerto)
        {
            // The TcpClient constructor connects, so getting past it means the server is accepting
            // connections; refusal surfaces as SocketException.
            try { using (new TcpClient("127.0.0.1", puerto)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            foreach (Process proceso in _Procesos)
            {
                // WaitForExit after Kill lets the process release its database file before the
                // folder is deleted.
                if (!proceso.HasExited) { proceso.Kill(); proceso.WaitForExit(); }
            }
            // An IOException from a still-locked file is swallowed, which can leave the folder
            // behind.
            try { if (Directory.Exists(_Datos)) Directory.Delete(_Datos, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The name must match the [Collection("ServidorSQL")] attribute for xUnit to share one fixture
    /// instance and dispose it after the collection.
    /// </summary>
    [CollectionDefinition("ServidorSQL")]
    public class ColeccionServidorSQL : ICollectionFixture<ServidorSQLPrueba> { }

    /// <summary>
    /// Trabajos de la aplicación contra la base de datos recién creada: arranque, inicio de sesión,
    /// altas/cambios/bajas con LINQ to SQL, el buscador SQL y la actualización del esquema.
    /// </summary>
    [Collection("ServidorSQL")]
    public class BDServidorTests
    {
        private readonly ServidorSQLPrueba _Servidor;

        public BDServidorTests(ServidorSQLPrueba servidor)
        {
            _Servidor = servidor;
        }

        [Fact]
        public void Arranque_ConfiguracionNucleoFila1_ServidorLocal_SinLicenciaNiTipoDesarrollador()
        {
            // Expected address and port come from the configuration row seeded by the schema
            // script.
            PGConfiguracionNucleo conf = PGConfiguracionNucleo.DeBD();

            Assert.Equal("127.0.0.1", conf.DireccionServidor.IP);
            Assert.Equal(59999, conf.DireccionServidor.Puerto);
            using (var bd = new BDDataContext())
                Assert.Null(bd.PGT_Licencias.FirstOrDefault());
            Assert.NotEqual("FENBENIA_DEVELOPER", InterfazBD.GestionBD.LeerTipoBD());
        }

        [Fact]
        public void Login_UsuarioInicial_YSesionSinModulosLicenciados()
        {
            // ComprobarLogin returns the user ID or null; the login matches regardless of case,
            // the password does not.
            Assert.Equal(1, PGSesion.ComprobarLogin("admin", "admin"));
            Assert.Equal(1, PGSesion.ComprobarLogin("ADMIN", "admin"));
            Assert.Null(PGSesion.ComprobarLogin("admin", "otra"));

            // A license with no modules yields a session with no sections.
            PGSesion sesion = PGSesion.IniciarSesion(1, new PGLicencia());

            Assert.Equal("admin", sesion.Login);
            Assert.True(sesion.EsUsuarioAdministrador);
            Assert.Empty(sesion.InfoSecciones);
            // An unknown user ID gives null instead of a session.
            Assert.Null(PGSesion.IniciarSesion(999, new PGLicencia()));
        }

        [Fact]
        public void Sesion_CambiaElLoginYDespuesLaContraseña_DelMismoUsuario()
        {
            // The password is stored already hashed, the form ComprobarLogin compares against.
            var usuario = new PGT_Usuario { Login = "pepe", Password = PGContraseña.Encriptar("uno") };
            using (var bd = new BDDataContext())
            {
                bd.PGT_Usuarios.InsertOnSubmit(usuario);
                bd.SubmitChanges();
            }
            PGSesion sesion = PGSesion.IniciarSesion("pepe", "uno", new PGLicencia());

            // The two-argument call changes login and password; the one-argument call changes only
            // the password, so the final pair is jose and tres.
            sesion.ModificarInfoAcceso("jose", "dos");
            sesion.ModificarInfoAcceso("tres");

            Assert.Equal(usuario.ID, PGSesion.ComprobarLogin("jose", "tres"));
            // Checks that the changes touched only pepe's row.
            Assert.Equal(1, PGSesion.ComprobarLogin("admin", "admin"));
        }

        [Fact]
        public void Sesion_ModuloLicenciado_ConSusApartadosEInformes()
        {
            // Un módulo con dos apartados y una vista con un informe, y otro módulo sin licencia.
            using (var bd = new BDDataContext())
            {
                // Explicit IDs in the 7000s keep these rows apart from seeded data; they stay in
                // the shared database after the test.
                bd.PGT_Seccions.InsertOnSubmit(new PGT_Seccion { ID = 7001, Nombre = "Sección" });
                bd.PGT_Modulos.InsertAllOnSubmit(new[] { new PGT_Modulo { ID = 7101, Nombre = "Módulo", IDSeccion = 7001 }, new PGT_Modulo { ID = 7102, Nombre = "Otro", IDSeccion = 7001 } });
                bd.PGT_Apartados.InsertAllOnSubmit(new[] { new PGT_Apartado { ID = 7201, Nombre = "A", IDModulo = 7101 }, new PGT_Apartado { ID = 7202, Nombre = "B", IDModulo = 7101 }, new PGT_Apartado { ID = 7203, Nombre = "C", IDModulo = 7102 } });
                bd.PGT_Vistas.InsertOnSubmit(new PGT_Vista { ID = 7301, IDModulo = 7101 });
                bd.PGT_Informes.InsertOnSubmit(new PGT_Informe { ID = 7401, Nombre = "Informe", IDVista = 7301 });
                bd.SubmitChanges();
            }

            // Only module 7101 is licensed, so module 7102 and its apartado C must be filtered
            // out.
            PGSesion sesion = PGSesion.IniciarSesion("admin", "admin", new PGLicencia { ModulosLicenciados = new List<int> { 7101 } });

            // Modulos.Single passes only if the unlicensed module was dropped from section 7001.
            InfoModulo modulo = sesion.InfoSecciones.Single(s => s.ID == 7001).Modulos.Single();
            Assert.Equal("Módulo", modulo.Nombre);
            // Sorted because apartado order is not asserted.
            Assert.Equal(new[] { "A", "B" }, modulo.Apartados.Select(a => a.Nombre).OrderBy(n => n));
            Assert.Equal("Informe", modulo.Informes.Single().Nombre);
        }

        [Fact]
        public void Servicios_AltaCambioYBaja_ComoLosRegistraElServidor()
        {
            // Next(99999) yields 0 to 99998, so the ID falls in 900000 to 999998, away from other
            // tests' IDs.
            int id = 900000 + new Random().Next(99999);
            using (var bd = new BDDataContext())
            {
                var servicio = bd.PGT_Servicios.FirstOrDefault(s => s.ID == id);
                Assert.Null(servicio);
                bd.PGT_Servicios.InsertOnSubmit(new PGT_Servicio { ID = id, Activo = true, Nombre = "Servicio de prueba" });
                bd.SubmitChanges();
            }
            // A new DataContext per step forces reads from the database instead of the first
            // context's tracked objects.
            using (var bd = new BDDataContext())
            {
                var servicio = bd.PGT_Servicios.FirstOrDefault(s => s.ID == id);
                Assert.True(servicio.Activo);
                servicio.Activo = false;
                bd.SubmitChanges();
            }
            using (var bd = new BDDataContext())
            {
                var servicio = bd.PGT_Servicios.Single(s => s.ID == id);
                Assert.False(servicio.Activo);
                bd.PGT_Servicios.DeleteOnSubmit(servicio);
                bd.SubmitChanges();
                Assert.False(bd.PGT_Servicios.Any(s => s.ID == id));
            }
        }

        [Fact]
        public void Persona_AltaDevuelveLaIdentidad_CambioYBaja()
        {
            int id;
            using (var bd = new BDDataContext())
            {
                // The apostrophe checks that values are quoted correctly on the way to the server.
                var persona = new PAC_Persona { NombreCompleto = "Ana O'Neill", Email = "ana@example.org" };
                bd.PAC_Personas.InsertOnSubmit(persona);
                bd.SubmitChanges();
                id = persona.ID;
                Assert.True(id > 0);
                var segunda = new PAC_Persona { NombreCompleto = "Luis" };
                bd.PAC_Personas.InsertOnSubmit(segunda);
                bd.SubmitChanges();
                // The identity is expected to be consecutive: the second insert gets id + 1
                // because nothing else inserts in between.
                Assert.Equal(id + 1, segunda.ID);
                bd.PAC_Personas.DeleteOnSubmit(segunda);
                bd.SubmitChanges();
            }
            using (var bd = new BDDataContext())
            {
                var persona = bd.PAC_Personas.Single(p => p.ID == id);
                Assert.Equal("Ana O'Neill", persona.NombreCompleto);
                // Setting null must clear the column, which the next context confirms.
                persona.Email = null;
                bd.SubmitChanges();
            }
            using (var bd = new BDDataContext())
            {
                Assert.Null(bd.PAC_Personas.Single(p => p.ID == id).Email);
                bd.PAC_Personas.DeleteOnSubmit(bd.PAC_Personas.Single(p => p.ID == id));
                bd.SubmitChanges();
                Assert.Null(bd.PAC_Personas.FirstOrDefault(p => p.ID == id));
            }
        }

        [Fact]
        public void BuscadorSQL_CriterioDeFecha_ConLasOpcionesSETYConsultaDirecta()
        {
            // A random apartado from 800000 to 899998 isolates these rows; the finally block
            // deletes them.
            int apartado = 800000 + new Random().Next(99999);
            using (var bd = new BDDataContext())
            {
                // One row a year before the criterion date, one at 10:00 on that day, one later.
                foreach (DateTime fecha in new[] { new DateTime(2023, 5, 5, 10, 0, 0), new DateTime(2024, 5, 5, 10, 0, 0), new DateTime(2024, 12, 1) })
                    bd.PGT_AccionAuditoriaEntidads.InsertOnSubmit(new PGT_AccionAuditoriaEntidad { IDApartado = apartado, IDEntidad = 1, IDTipoAccionEntidad = 1, IDUsuario = 1, Fecha = fecha, Entidad = "E" + fecha.Year });
                bd.SubmitChanges();
            }
            try
            {
                var buscador = new PGConfigBuscadorSQL("PGT_AccionAuditoriaEntidad") { CampoOrden = "Fecha" };
                buscador.CamposResultado.Add(new PGCampoResultado("ID", "Id"));
                buscador.CamposResultado.Add(new PGCampoResultado("Fecha", "Momento"));
                // Configurable false pins the search to this apartado's rows.
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Numero("IDApartado", "Apartado", apartado, PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual, PGCampoBusqueda_Numero.TipoNumero.Entero) { Configurable = false });
                // MayorIgual must include the 10:00 row, so the comparison covers the whole
                // criterion day.
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Fecha("Fecha", "Fecha", new DateTime(2024, 5, 5), PGCampoBusqueda.TipoOperadorCampoBusqueda.MayorIgual, false));

                DataTable tabla = buscador.Buscar();

                // Rows come back ordered by CampoOrden, giving the two rows on or after the
                // criterion date.
                Assert.Equal(new[] { new DateTime(2024, 5, 5, 10, 0, 0), new DateTime(2024, 12, 1) }, tabla.Rows.Cast<DataRow>().Select(f => (DateTime)f["Fecha"]));
                // The column keeps the field name; the second PGCampoResultado argument becomes
                // its caption.
                Assert.Equal("Momento", tabla.Columns["Fecha"].Caption);

                using (var bd = new BDDataContext())
                {
                    DataTable filas = bd.EjecutarConsultaSQL("SELECT COUNT(*) AS N, MAX(Fecha) AS Ultima FROM PGT_AccionAuditoriaEntidad WHERE IDApartado = " + apartado);
                    // COUNT comes back as a boxed int, 3 for this apartado.
                    Assert.Equal(3, filas.Rows[0]["N"]);
                    Assert.Equal(new DateTime(2024, 12, 1), filas.Rows[0]["Ultima"]);
                }
                // SET DATEFORMAT dmy makes the server read 13 as the day; under month-first order
                // 13 is not a valid month.
                using (SqlConnection conexion = BDDataContext.AsSQLConnection())
                using (var comando = new SqlCommand("SET DATEFORMAT dmy; SELECT COUNT(*) FROM PGT_AccionAuditoriaEntidad WHERE IDApartado = @a AND Fecha < '13/05/2024'", conexion))
                {
                    comando.Parameters.AddWithValue("@a", apartado);
                    // The two rows before that literal date are counted.
                    Assert.Equal(2, comando.ExecuteScalar());
                }
            }
            finally
            {
                // Runs even if an assertion fails, so the shared database loses these rows.
                using (var bd = new BDDataContext())
                {
                    bd.PGT_AccionAuditoriaEntidads.DeleteAllOnSubmit(bd.PGT_AccionAuditoriaEntidads.Where(a => a.IDApartado == apartado));
                    bd.SubmitChanges();
                }
            }
        }

        [Fact]
        public void GestionBD_BaseDeDatosVacia_AplicaElEsquemaIncluidoYGuardaSuVersion()
        {
            // A separate server over an empty file; the shared one is untouched and this process
            // is killed in the fixture's Dispose.
            string servidor = "127.0.0.1," + _Servidor.ArrancarVacio();

            Assert.True(InterfazBD.GestionBD.HayActualizacionesBDDisponibles(servidor, "PelveBex", "pelvebex", "pelvebex"));
            Dictionary<int, List<string>> resultado;
            // The result's keys are the applied versions, only 1 here, after which no update
            // remains.
            Assert.True(InterfazBD.GestionBD.ActualizarBD(servidor, "PelveBex", "pelvebex", "pelvebex", out resultado));
            Assert.Equal(new[] { 1 }, resultado.Keys);
            Assert.False(InterfazBD.GestionBD.HayActualizacionesBDDisponibles(servidor, "PelveBex", "pelvebex", "pelvebex"));
            // Connects directly, since the ConexionBD setting still points at the shared server.
            using (var conexion = new SqlConnection("Data Source=" + servidor + ";Initial Catalog=PelveBex;User ID=pelvebex;Password=pelvebex;Pooling=false"))
            using (var comando = new SqlCommand("SELECT Login FROM PGT_Usuario WHERE ID = 1", conexion))
            {
                conexion.Open();
                Assert.Equal("admin", comando.ExecuteScalar());
            }
        }
    }
}
