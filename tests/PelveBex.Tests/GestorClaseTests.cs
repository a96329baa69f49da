/*
 * Tests for GestorClase, which builds one editing field per property of a source object. Small
 * fixture classes carry attributes (required, min/max, combo, color, read-only, display name) and
 * are wrapped in an OrigenDatos_Objeto. RegenerarConfiguracionDefecto then creates the fields. The
 * tests check which field class each property gets, the values read from and written back to the
 * object, the validation messages built from Resources, XML export and import of the
 * configuration, and the state of the generated controls. Most tests host the gestor in a Form and
 * create its controls before reading or setting values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelveBex.Properties;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Has one property of each basic kind, which the tests expect to become text, number, date,
    /// check, combo (the enum) and list fields. Nombre is required and Nivel is bounded to 1..10 by
    /// its attributes.
    /// </summary>
    public class FichaPrueba
    {
        [Obligatorio(true)]
        public string Nombre { get; set; }

        [Min(1), Max(10)]
        public int Nivel { get; set; }

        public DateTime Alta { get; set; }

        public bool Activo { get; set; }

        public DayOfWeek Dia { get; set; }

        /// <summary>
        /// Initialised so the list is never null; the list field hands out this same instance.
        /// </summary>
        public List<string> Notas { get; set; } = new List<string>();
    }

    /// <summary>
    /// The Combo attribute names the Opciones property and the Key and Value members of its items.
    /// With only the type known the field is still a combo; with an instance it also gets a
    /// DataSource.
    /// </summary>
    public class FichaConCombo
    {
        [GestorClase.Combo("Opciones", "Key", "Value")]
        public int Opcion { get; set; }

        public List<KeyValuePair<int, string>> Opciones { get; } = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(1, "uno") };
    }

    /// <summary>
    /// The long DisplayName gives the first field a long label ahead of the Color field, and Notas
    /// follows the Color field so the test can see that creation went past it.
    /// </summary>
    public class FichaConColor
    {
        [System.ComponentModel.DisplayName("Tiempo en segundos para comprobar la conexión con el servidor")]
        public string Nombre { get; set; } = "Ana";

        [Color]
        public string Favorito { get; set; } = "FF2E8B57";

        public string Notas { get; set; } = "nota";
    }

    /// <summary>
    /// ReadOnly on a Color string and on a list; the test expects both generated controls to be
    /// disabled.
    /// </summary>
    public class FichaDeSoloLectura
    {
        [Color, System.ComponentModel.ReadOnly(true)]
        public string Tono { get; set; } = "FF2E8B57";

        [System.ComponentModel.ReadOnly(true)]
        public List<string> Notas { get; set; } = new List<string> { "a" };
    }

    public class GestorClaseTests
    {
        /// <summary>
        /// Formulario generado desde el objeto, dentro de una ventana con sus controles creados.
        /// </summary>
        private static GestorClase CrearGestor(FichaPrueba ficha, Form ventana)
        {
            // Order matters: the source is set before RegenerarConfiguracionDefecto so the fields
            // come from the object's properties, and the gestor joins the window before
            // CreateControl so its child controls exist when the tests use Valor.
            GestorClase gestor = new GestorClase();
            gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(ficha);
            gestor.RegenerarConfiguracionDefecto();
            ventana.Controls.Add(gestor);
            ventana.CreateControl();
            return gestor;
        }

        private static FichaPrueba Ficha()
        {
            // Every value is inside the validation rules (Nivel 5 lies in 1..10, Nombre is not
            // empty), so a fresh gestor validates and each test breaks only the rule it checks.
            return new FichaPrueba
            {
                Nombre = "Ana",
                Nivel = 5,
                Alta = new DateTime(2020, 3, 4),
                Activo = true,
                Dia = DayOfWeek.Tuesday,
                Notas = new List<string> { "a", "b" }
            };
        }

        /// <summary>
        /// Round trip: edits stay in the fields until LeerDatosDeControles copies them into the
        /// object, after which DatosModificados is true.
        /// </summary>
        [Fact]
        public void FormularioDeObjeto_LeeYEscribeElObjeto()
        {
            FichaPrueba ficha = Ficha();
            using (Form ventana = new Form())
            {
                GestorClase gestor = CrearGestor(ficha, ventana);

                // Mapping by property type: string→CampoTexto, int→CampoNumero,
                // DateTime→CampoFecha, bool→CampoCheck, enum→CampoCombo, List<string>→CampoLista.
                Assert.IsType<GestorClase.CampoTexto>(gestor["Nombre"]);
                Assert.IsType<GestorClase.CampoNumero>(gestor["Nivel"]);
                Assert.IsType<GestorClase.CampoFecha>(gestor["Alta"]);
                Assert.IsType<GestorClase.CampoCheck>(gestor["Activo"]);
                Assert.IsType<GestorClase.CampoCombo>(gestor["Dia"]);
                Assert.IsType<GestorClase.CampoLista>(gestor["Notas"]);

                Assert.Equal("Ana", gestor["Nombre"].Valor);
                // The number field returns its value as the text "5" even though the property is
                // an int, yet setting it to the int 7 below is accepted.
                Assert.Equal("5", gestor["Nivel"].Valor);
                Assert.Equal(new DateTime(2020, 3, 4), gestor["Alta"].Valor);
                Assert.Equal(true, gestor["Activo"].Valor);
                Assert.Equal(DayOfWeek.Tuesday, gestor["Dia"].Valor);
                // The list field returns the object's own list instance, not a copy.
                Assert.Same(ficha.Notas, gestor["Notas"].Valor);

                gestor["Nombre"].Valor = "Berta";
                gestor["Nivel"].Valor = 7;
                gestor["Alta"].Valor = new DateTime(2021, 5, 6);
                gestor["Activo"].Valor = false;
                gestor["Dia"].Valor = DayOfWeek.Friday;

                Assert.True(gestor.ValidarCampos());
                Assert.True(gestor.LeerDatosDeControles());
                Assert.Equal("Berta", ficha.Nombre);
                Assert.Equal(7, ficha.Nivel);
                Assert.Equal(new DateTime(2021, 5, 6), ficha.Alta);
                Assert.False(ficha.Activo);
                Assert.Equal(DayOfWeek.Friday, ficha.Dia);
                // Notas was never edited, so the object keeps its original items.
                Assert.Equal(new[] { "a", "b" }, ficha.Notas);
                Assert.True(gestor.DatosModificados);
            }
        }

        /// <summary>
        /// Nombre set to null and Nivel set to 20 give exactly two messages. The object keeps its
        /// values because nothing is read back from the controls.
        /// </summary>
        [Fact]
        public void Validacion_RechazaObligatorioVacioYNumeroFueraDeRango()
        {
            FichaPrueba ficha = Ficha();
            using (Form ventana = new Form())
            {
                GestorClase gestor = CrearGestor(ficha, ventana);
                gestor["Nombre"].Valor = null;
                gestor["Nivel"].Valor = 20;

                Assert.False(gestor.ValidarCampos());
                string[] errores = gestor.DarErroresValidacion();
                Assert.Contains(string.Format(Resources.GestorClase_Obligatorio, gestor["Nombre"].Etiqueta), errores);
                // The maximum reaches the resource format as the double 10.0, so the expected text
                // is built with the same argument.
                Assert.Contains(string.Format(Resources.GestorClase_ValorMaximoSuperado, gestor["Nivel"].Etiqueta, 10.0), errores);
                Assert.Equal(2, errores.Length);

                // Nombre is still null here, so the errors also include the required-field
                // message; that is why Contains is used instead of an exact match.
                gestor["Nivel"].Valor = 0;
                gestor.ValidarCampos();
                Assert.Contains(string.Format(Resources.GestorClase_ValorMinimoSuperado, gestor["Nivel"].Etiqueta, 1.0), gestor.DarErroresValidacion());
                Assert.Equal("Ana", ficha.Nombre);
                Assert.Equal(5, ficha.Nivel);
            }
        }

        /// <summary>
        /// ValidarCampos must not copy a list into the object; only LeerDatosDeControles does. A
        /// text that fails conversion must still be reported as an error.
        /// </summary>
        [Fact]
        public void Validacion_NoEscribeListasNiPierdeElErrorDeConversion()
        {
            FichaPrueba ficha = Ficha();
            using (Form ventana = new Form())
            {
                GestorClase gestor = CrearGestor(ficha, ventana);
                // Lista ligada al origen (como un CampoLista hecho a mano) con una lista de otro
                // tipo genérico: pasa por la copia elemento a elemento.
                gestor["Notas"].EnOrigenDatos = true;
                // A List<object> cannot be assigned to the List<string> property as is, so the
                // read copies it item by item.
                gestor["Notas"].Valor = new List<object> { "c" };
                Assert.True(gestor.ValidarCampos());
                Assert.Equal(new[] { "a", "b" }, ficha.Notas);
                // Validation alone does not mark the data as modified.
                Assert.False(gestor.DatosModificados);
                Assert.True(gestor.LeerDatosDeControles());
                Assert.Equal(new[] { "c" }, ficha.Notas);
            }
            using (Form ventana = new Form())
            {
                // Campo sin origen cuyo texto no convierte al tipo base (como en PGControlBusqueda).
                GestorClase gestor = new GestorClase();
                // A field added by hand to Configuracion with no OrigenDatos; it stays as field 0
                // after RegenerarConfiguracionDefecto.
                GestorClase.CampoTexto texto = new GestorClase.CampoTexto("Cantidad", "Cantidad", "", false);
                texto.TipoBase = typeof(int);
                gestor.Configuracion.Add(texto);
                gestor.RegenerarConfiguracionDefecto();
                ventana.Controls.Add(gestor);
                ventana.CreateControl();
                // "abc" does not convert to int, so validation fails with exactly one
                // ValorIncorrecto message naming the "Cantidad" label.
                gestor[0].Valor = "abc";
                Assert.False(gestor.ValidarCampos());
                Assert.Equal(new[] { string.Format(Resources.GestorClase_ValorIncorrecto, "Cantidad") }, gestor.DarErroresValidacion());
            }
        }

        /// <summary>
        /// The imported gestor must rebuild the same sequence of field classes and names, including
        /// the CampoLista for Notas.
        /// </summary>
        [Fact]
        public void Configuracion_ConCampoListaSeExportaYSeImporta()
        {
            using (Form ventana = new Form())
            {
                GestorClase gestor = CrearGestor(Ficha(), ventana);
                var xml = new System.Text.StringBuilder();
                using (var escritor = System.Xml.XmlWriter.Create(xml))
                    gestor.ExportarConfiguracion(escritor);

                GestorClase importado = new GestorClase();
                using (var lector = System.Xml.XmlReader.Create(new System.IO.StringReader(xml.ToString())))
                    importado.ImportarConfiguracion(lector);
                // Each field is compared, in order, as class name plus Nombre, e.g. CampoTexto
                // with Nombre "Nombre" gives "CampoTextoNombre".
                Assert.Equal(gestor.Configuracion.Select(c => c.GetType().Name + c.Nombre),
                             importado.Configuracion.Select(c => c.GetType().Name + c.Nombre));
            }
        }

        /// <summary>
        /// Built from a Type alone, the Combo attribute still yields a CampoCombo; built from an
        /// instance, the Opciones list gives it a DataSource.
        /// </summary>
        [Fact]
        public void Combo_ConOrigenDeClaseSinObjeto()
        {
            GestorClase gestor = new GestorClase();
            gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(typeof(FichaConCombo));
            gestor.RegenerarConfiguracionDefecto();
            Assert.IsType<GestorClase.CampoCombo>(gestor["Opcion"]);

            gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(new FichaConCombo());
            gestor.RegenerarConfiguracionDefecto();
            Assert.NotNull(((GestorClase.CampoCombo)gestor["Opcion"]).DataSource);
        }

        [Fact]
        public void Color_TrasEtiquetaLargaCreaTodosLosCampos()
        {
            using (Form ventana = new Form { Width = 800, Height = 600 })
            {
                // Unlike CrearGestor, here the gestor is docked and added to the window before the
                // source is set and the fields are generated.
                GestorClase gestor = new GestorClase { Dock = DockStyle.Fill };
                ventana.Controls.Add(gestor);
                gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(new FichaConColor());
                gestor.RegenerarConfiguracionDefecto();

                // The color field returns the same text it was given, and the string field that
                // follows it exists with its value.
                Assert.Equal("FF2E8B57", gestor["Favorito"].Valor);
                Assert.Equal("nota", gestor["Notas"].Valor);
                Assert.True(gestor.ValidarCampos());
            }
        }

        private static IEnumerable<Control> Descendientes(Control control)
        {
            // Depth-first walk: each child is followed by its own descendants, so controls nested
            // inside panels are found too.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendientes(c)));
        }

        [Fact]
        public void SoloLectura_DeLaPropiedadDejaSinEditarColorYLista()
        {
            using (Form ventana = new Form { Width = 800, Height = 600 })
            {
                GestorClase gestor = new GestorClase { Dock = DockStyle.Fill };
                ventana.Controls.Add(gestor);
                gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(new FichaDeSoloLectura());
                gestor.RegenerarConfiguracionDefecto();

                List<Control> controles = Descendientes(gestor).ToList();
                // Single also checks that exactly one control of each kind was generated.
                Assert.False(controles.OfType<ComponentFactory.Krypton.Toolkit.KryptonColorButton>().Single().Enabled);
                Assert.False(controles.OfType<Controles.ControlCampoLista>().Single().Enabled);
            }
        }

        /// <summary>
        /// A label field with a value but Visible false must show none of its labels.
        /// </summary>
        [Fact]
        public void Etiqueta_OcultaNoMuestraSuValor()
        {
            using (Form ventana = new Form())
            {
                GestorClase gestor = new GestorClase();
                gestor.Configuracion.Add(new GestorClase.CampoEtiqueta("Aviso") { Visible = false, Valor = "oculto" });
                gestor.RegenerarConfiguracionDefecto();
                ventana.Controls.Add(gestor);
                // Show is used instead of CreateControl, because in WinForms Visible only reports
                // true once the parent chain is actually shown; without it the check would pass
                // trivially.
                ventana.Show();
                Assert.DoesNotContain(Descendientes(gestor).OfType<ComponentFactory.Krypton.Toolkit.KryptonWrapLabel>(), l => l.Visible);
            }
        }

        [Fact]
        public void Valores_ColorEnTextoAntesDeLosControlesY29DeFebreroSinAño()
        {
            // The color field keeps and returns its text even when no control has been created.
            Assert.Equal("FF2E8B57", new GestorClase.CampoColor { Valor = "FF2E8B57" }.Valor);
            // A leap day processed as day and month without a year comes back as 28 February 1900,
            // since 1900 has no 29 February.
            Assert.Equal(new DateTime(1900, 2, 28), GestorClase.CampoFecha.ProcesarFecha(new DateTime(2024, 2, 29), PGFormatoFecha.Dia_Mes, false));
        }
    }
}
