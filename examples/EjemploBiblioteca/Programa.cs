using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelveBex;
using PelveBex.IXVENIA;

namespace EjemploBiblioteca
{
    /// <summary>
    /// Objeto que edita el GestorClase del ejemplo: el texto y el color de la forma de la escena.
    /// </summary>
    public class DatosForma
    {
        [DisplayName("Título"), Obligatorio(true)]
        public string Titulo { get; set; } = "Forma de ejemplo";

        [DisplayName("Descripción")]
        public string Descripcion { get; set; } = "Rueda: zoom · clic: seleccionar · arrastrar: mover";

        [DisplayName("Círculo")]
        public bool Circulo { get; set; }
    }

    /// <summary>
    /// Ejemplo corto de la biblioteca: un GestorClase ligado a un objeto y un IXVENIAControl con una
    /// escena de una forma (con su texto) y una imagen, que se pueden seleccionar y mover con el
    /// ratón y ampliar con la rueda.
    /// </summary>
    static class Programa
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            DatosForma datos = new DatosForma();
            Form ventana = new Form { Text = "Ejemplo de PelveBex", Size = new Size(900, 560) };

            // Escena: un lienzo raíz con una forma (y su texto) y una imagen.
            // Cámara normal: en modo Zoom la escena se reencuadra en cada dibujo y la rueda no amplía.
            IXVENIAEscena escena = new IXVENIAEscena { ModoSeleccion = IXVENIAEscena.TipoModoSeleccionObjetos.Edicion, ModoCamara = IXVENIAEscena.TipoModoCamara.Normal };
            escena.ObjetoRaiz = new IXVENIAObjeto_Forma { Area = new RectangleF(0, 0, 400, 300), ColorFondo = Color.WhiteSmoke, ColorBorde = Color.Gray };
            IXVENIAObjeto_Forma forma = new IXVENIAObjeto_Forma { Area = new RectangleF(40, 40, 180, 110), ColorFondo = Color.LightSkyBlue };
            // El texto toma el tamaño de su padre al dibujarse, pero no se dibuja con área vacía.
            IXVENIAObjeto_Texto texto = new IXVENIAObjeto_Texto { Area = new RectangleF(0, 0, 180, 110) };
            texto.Parametros.MargenX = texto.Parametros.MargenY = 6;
            IXVENIAObjeto_Imagen imagen = new IXVENIAObjeto_Imagen(CrearImagen()) { Area = new RectangleF(250, 150, 110, 110) };
            escena.AñadirObjeto(forma, escena.ObjetoRaiz);
            escena.AñadirObjeto(texto, forma);
            escena.AñadirObjeto(imagen, escena.ObjetoRaiz);
            forma.Seleccionado = true;

            IXVENIAControl control = new IXVENIAControl { Escena = escena, Dock = DockStyle.Fill, PermitirManejoCamaraConRaton = true, MinZoom = 0.2f, MaxZoom = 10f };

            // Editor del objeto: al aceptar, sus valores pasan a la forma y a su texto.
            GestorClase gestor = new GestorClase { Dock = DockStyle.Fill };
            gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(datos);
            gestor.RegenerarConfiguracionDefecto();
            Button aplicar = new Button { Text = "Aplicar", Dock = DockStyle.Bottom };
            aplicar.Click += (s, e) =>
            {
                if (!gestor.ValidarCampos() || !gestor.LeerDatosDeControles()) return;
                Aplicar(datos, forma, texto);
                control.Refresh();
            };
            Aplicar(datos, forma, texto);

            SplitContainer division = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 320 };
            division.Panel1.Controls.Add(gestor);
            division.Panel1.Controls.Add(aplicar);
            division.Panel2.Controls.Add(control);
            ventana.Controls.Add(division);
            ventana.Shown += (s, e) => division.SplitterDistance = 320;

            Application.Run(ventana);
        }

        /// <summary>
        /// Pasa los datos editados a la forma y a su texto.
        /// </summary>
        static void Aplicar(DatosForma datos, IXVENIAObjeto_Forma forma, IXVENIAObjeto_Texto texto)
        {
            forma.Forma = datos.Circulo ? IXVENIAObjeto_Forma.TipoForma.Circulo : IXVENIAObjeto_Forma.TipoForma.Rectangulo;
            texto.TextoCompuesto.Titulo = datos.Titulo;
            texto.TextoCompuesto.Descripcion = datos.Descripcion;
        }

        /// <summary>
        /// Imagen de la escena, dibujada aquí para no depender de ficheros.
        /// </summary>
        static Bitmap CrearImagen()
        {
            Bitmap bmp = new Bitmap(64, 64);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Gold);
                g.FillEllipse(Brushes.OrangeRed, 8, 8, 48, 48);
                g.DrawString("IMG", SystemFonts.DefaultFont, Brushes.White, 18, 25);
            }
            return bmp;
        }
    }
}
