/*
 * Checks the embedded resources that forms and the grouped-table report rely on: a dialog title
 * that must match a string resource, non-string resources such as images, icons and enums, the
 * structure of the RDLC template that report generators rewrite, and that a set of forms and
 * controls have their .resources and can be constructed and disposed. Failures in the last test
 * are collected per type and asserted together, so one run reports every broken form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Xml;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Reglas de los recursos en que se apoyan los formularios y el informe.
    /// </summary>
    public class RecursosTests
    {
        /// <summary>
        /// The main application assembly, reached through its generated Resources class.
        /// </summary>
        private static readonly System.Reflection.Assembly Ensamblado = typeof(PelveBex.Properties.Resources).Assembly;

        [Fact]
        public void TituloDelDialogoModalCoincideConElTextoPorDefecto()
        {
            // PGDialogoModal_Load sustituye el título del llamador si el $this.Text del .resx difiere.
            var rm = new ResourceManager("PelveBex.PGDialogoModal", Ensamblado);
            Assert.Equal(PelveBex.Properties.Resources.PGDialogoModal_IntroducirInformacion, rm.GetString("$this.Text"));
        }

        [Fact]
        public void RecursosNoCadenaSeCarganBajoMono()
        {
            // An image, an icon and an enum value all have to deserialize from resources, not only
            // strings.
            Assert.Equal(new Size(32, 32), PelveBex.Properties.Resources.Lupa.Size);
            var icono = (Icon)new ResourceManager("PelveBex.PGFDebugServidor", Ensamblado).GetObject("$this.Icon");
            Assert.Equal(16, icono.Width);
            Assert.Equal(System.Windows.Forms.DockStyle.Bottom, new ResourceManager("PelveBex.PGDialogoModal", Ensamblado).GetObject("_PanelBotones.Dock"));
        }

        [Fact]
        public void PlantillaTieneLaFormaQueReescribenLosGeneradores()
        {
            // The template is loaded straight from the manifest resource stream, so this test does
            // not depend on any file on disk.
            var doc = new XmlDocument();
            doc.Load(Ensamblado.GetManifestResourceStream("PelveBex.Ventanas.InformeTablaAgrupada.rdlc"));
            var parametros = doc.GetElementsByTagName("ReportParameter").OfType<XmlElement>().Select(x => x.GetAttribute("Name")).ToList();
            foreach (var p in new[] { "TituloInforme", "CentroInforme", "Descripcion", "Parametros", "Texto_Descripcion", "Texto_Parametros", "Texto_Tabla", "Texto_Totales", "Texto_NPagina", "ModoInforme", "Imagen" })
                Assert.Contains(p, parametros);
            // Only one data set may be declared.
            Assert.Single(doc.GetElementsByTagName("DataSets")[0].ChildNodes);
            var tabla = doc.GetElementsByTagName("Table").OfType<XmlElement>().Single(x => x.GetAttribute("Name") == "TablaDatos");
            var hijos = tabla.ChildNodes.OfType<XmlElement>().ToDictionary(x => x.Name);
            // Detalle: fila 1 con la celda plantilla, fila 2 con Visibility y ColSpan
            var filasDetalle = hijos["Details"].ChildNodes[0].ChildNodes;
            // The details section must keep exactly two rows: the first holds the template cell
            // with a Textbox, the second a Visibility element and a ColSpan cell.
            Assert.Equal(2, filasDetalle.Count);
            Assert.Equal("Textbox", filasDetalle[0].ChildNodes[0].ChildNodes[0].ChildNodes[0].ChildNodes[0].Name);
            Assert.NotNull(filasDetalle[1]["Visibility"]);
            Assert.Equal("ColSpan", filasDetalle[1]["TableCells"].ChildNodes[0].ChildNodes[0].Name);
            var grupos = hijos["TableGroups"].ChildNodes;
            // At least two table groups, and the first two each need a GroupExpression.
            Assert.True(grupos.Count >= 2);
            Assert.Equal("GroupExpression", ((XmlElement)grupos[0])["Grouping"].ChildNodes[0].ChildNodes[0].Name);
            Assert.Equal("GroupExpression", ((XmlElement)grupos[1])["Grouping"].ChildNodes[0].ChildNodes[0].Name);
            // The report width has to be expressed in centimetres.
            Assert.EndsWith("cm", doc.DocumentElement["Width"].InnerText);
        }

        /// <summary>
        /// Crea el tipo (público o interno) con su constructor público.
        /// </summary>
        private static IDisposable Crear(string tipo, params object[] argumentos)
        {
            // Type.GetType with throwOnError true throws for an unknown name; that exception is
            // recorded as a failure by the caller's catch. Non-public types are created through
            // this helper because they cannot be named from here.
            return (IDisposable)Activator.CreateInstance(Ensamblado.GetType(tipo, true), argumentos);
        }

        [Fact]
        public void FormulariosConRecursosSeCreanSinExcepcion()
        {
            // Fuera quedan PGFContenedorServidor (su constructor engancha al proceso los manejadores
            // de excepción que reinician el servidor) y PGVentanaBuscador (PGConfigBuscador lee la
            // configuración de la BD): se crean en el arnés descrito en el informe.
            var creadores = new Dictionary<string, Func<IDisposable>>
            {
                { "PelveBex.GestorClase", () => new GestorClase() },
                { "PelveBex.Controles.ControlCampoLista", () => new Controles.ControlCampoLista() },
                { "PelveBex.Controles.PGImportarImagen", () => new Controles.PGImportarImagen() },
                { "PelveBex.GestorClase_Design.SelectorClaseOrigen", () => Crear("PelveBex.GestorClase_Design.SelectorClaseOrigen") },
                { "PelveBex.PGVentana", () => new PGVentana() },
                { "PelveBex.PGVentanaMenuInicioCliente", () => new PGVentanaMenuInicioCliente() },
                { "PelveBex.PGVentanaError", () => Crear("PelveBex.PGVentanaError") },
                { "PelveBex.Controles.PGControlPanelGestion", () => new Controles.PGControlPanelGestion() },
                { "PelveBex.PGDialogoLogin", () => new PGDialogoLogin() },
                { "PelveBex.PGDialogoModal", () => new PGDialogoModal() },
                { "PelveBex.PGEspera", () => new PGEspera(null) },
                { "PelveBex.PGFDebugServidor", () => Crear("PelveBex.PGFDebugServidor") },
                { "PelveBex.PGControlServicio", () => new PGControlServicio() },
                { "PelveBex.Controles.PGControlBusqueda", () => new Controles.PGControlBusqueda() },
            };
            // Each form's embedded resource is named after its full type name plus ".resources".
            var nombres = Ensamblado.GetManifestResourceNames();
            var fallos = new List<string>();
            // A missing resource and a constructor failure are recorded separately, so one type
            // can report both.
            foreach (var par in creadores)
            {
                if (!nombres.Contains(par.Key + ".resources"))
                    fallos.Add(par.Key + ": falta el recurso incrustado");
                try
                {
                    par.Value().Dispose();
                }
                catch (Exception e)
                {
                    // GetBaseException removes reflection and type-initializer wrappers, so the
                    // message shown is the innermost cause.
                    fallos.Add(par.Key + ": " + e.GetBaseException().Message);
                }
            }
            // The two excluded forms are not constructed, but their embedded resources must still
            // exist.
            foreach (var tipo in new[] { "PelveBex.PGFContenedorServidor", "PelveBex.PGVentanaBuscador" })
                if (!nombres.Contains(tipo + ".resources"))
                    fallos.Add(tipo + ": falta el recurso incrustado");
            // All failures are reported in a single assertion.
            Assert.Empty(fallos);
        }
    }
}
