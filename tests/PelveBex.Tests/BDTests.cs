using System.Collections.Generic;
using System.Linq;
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
}
