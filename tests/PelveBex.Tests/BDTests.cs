using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System;
using Aplicacion.InterfazBD;
using BD;
using Xunit;

namespace PelveBex.Tests
{
    public class BDTests
    {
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
            string alta = esquema.Lotes().Single(l => l.StartsWith("INSERT INTO PGT_Usuario "));

            Assert.Contains("N'admin', N'" + PGContraseña.Encriptar("admin") + "'", alta);
            Assert.NotEqual(PGContraseña.Encriptar("admin"), PGContraseña.Encriptar("Admin"));
        }

        [Fact]
        public void Esquema_NoTraeLicenciaNiTipoDesarrollador()
        {
            List<string> lotes = ScriptBD.ScriptsIncluidos().Single(s => s.Version == 1).Lotes();

            Assert.DoesNotContain(lotes, l => l.StartsWith("INSERT INTO PGT_Licencia"));
            Assert.DoesNotContain(lotes, l => l.Contains("FENBENIA_DEVELOPER"));
            Assert.DoesNotContain(lotes, l => l.Trim().Equals("GO", System.StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void LINQToDataTable_ColumnasConElNombreDeLasPropiedades()
        {
            var tabla = BDDataContext.LINQToDataTable("valores", new List<ParPrueba> { new ParPrueba { Valor = "A", Texto = "A" }, new ParPrueba { Valor = 2, Texto = "B" } });

            Assert.Equal("valores", tabla.TableName);
            Assert.Equal(new[] { "Valor", "Texto" }, tabla.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("B", tabla.Rows[1]["Texto"]);
        }
    }

    /// <summary>
    /// Arranca el sustituto de SQL Server (stubs/ServidorSQL) en 127.0.0.1:14330 sobre una base de
    /// datos temporal creada con src/BD/Esquema.sql, salvo que ya haya uno escuchando.
    /// </summary>
    public class ServidorSQLPrueba : IDisposable
    {
        private const int Puerto = 14330;
        private readonly Process _Proceso;
        private readonly string _Salida;

        public ServidorSQLPrueba()
        {
            if (Escucha()) return;
            string raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(raiz, "PelveBex.sln"))) raiz = Path.GetDirectoryName(raiz);
            _Salida = Path.Combine(Path.GetTempPath(), "ServidorSQL_" + Guid.NewGuid().ToString("N"));
            Ejecutar("build \"" + Path.Combine(raiz, "stubs", "ServidorSQL") + "\" -o \"" + _Salida + "\"", true);
            _Proceso = Ejecutar("\"" + Path.Combine(_Salida, "ServidorSQL.dll") + "\" --puerto " + Puerto + " --bd \"" + Path.Combine(_Salida, "pruebas.db")
                + "\" --esquema \"" + Path.Combine(raiz, "src", "BD", "Esquema.sql") + "\"", false);
            for (int i = 0; i < 300 && !Escucha(); i++) System.Threading.Thread.Sleep(100);
        }

        private static Process Ejecutar(string argumentos, bool esperar)
        {
            var proceso = Process.Start(new ProcessStartInfo("dotnet", argumentos) { UseShellExecute = false });
            if (esperar) proceso.WaitForExit();
            return proceso;
        }

        private static bool Escucha()
        {
            try { using (new TcpClient("127.0.0.1", Puerto)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            if (_Proceso == null) return;
            if (!_Proceso.HasExited) { _Proceso.Kill(); _Proceso.WaitForExit(); }
            try { Directory.Delete(_Salida, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Consultas de arranque y de inicio de sesión contra la base de datos recién creada.
    /// </summary>
    public class BDServidorTests : IClassFixture<ServidorSQLPrueba>
    {
        [Fact]
        public void Login_UsuarioInicial_ConLaConsultaDePGSesion()
        {
            using (var bd = new BDDataContext())
            {
                string login = "admin", password = "admin";
                var usuario = bd.PGT_Usuarios.FirstOrDefault(u => u.Login == login && u.Password == PGContraseña.Encriptar(password));
                var perfiles = bd.PGT_Perfils.Where(g => usuario.PGT_Usuario_Perfils.Select(p => p.IDPerfil).Contains(g.ID)).ToList();

                Assert.Equal(1, usuario.ID);
                Assert.Equal(new[] { -1 }, perfiles.Select(p => p.ID));
                Assert.Null(bd.PGT_Usuarios.FirstOrDefault(u => u.Login == login && u.Password == PGContraseña.Encriptar("otra")));
            }
        }

        [Fact]
        public void ConfiguracionNucleo_Fila1_ServidorLocal_SinLicenciaNiTipoDesarrollador()
        {
            using (var bd = new BDDataContext())
            {
                var conf = bd.PGT_Configuracions.FirstOrDefault(f => f.ID == 1);

                Assert.Equal("PGConfiguracionNucleo", conf.Configuracion.Name.LocalName);
                Assert.Equal("127.0.0.1", (string)conf.Configuracion.Element("DireccionServidor").Element("IP"));
                Assert.Null(bd.PGT_Licencias.FirstOrDefault());
            }
            Assert.NotEqual("FENBENIA_DEVELOPER", InterfazBD.GestionBD.LeerTipoBD());
        }
    }
}
