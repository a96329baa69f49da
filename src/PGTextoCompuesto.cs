/*
 * Holds a title, a description and a list of sections, and raises Modificado whenever any of them
 * changes. Pintar lays them out top to bottom with the same code whether it paints or not, so a
 * caller can call it with pintar false to get the size, then again with true to draw at that size.
 * Each block's height comes from Bloque, which wraps text to the available width.
 * ParametrosPintado carries the fonts, colours, margins and StringFormat that both calls must
 * share for the measured size to match the painted one.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace PelveBex
{
    /// <summary>
    /// Texto formado por un título, una descripción y una lista de apartados (título y valor),
    /// que se pinta o se mide con unos parámetros de pintado.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PGTextoCompuesto
    {
        #region Tipos anidados

        public delegate void Delegate_Modificado(object sender);

        /// <summary>
        /// Apartado del texto: título opcional y valor.
        /// </summary>
        [Serializable]
        public class Apartado
        {
            public string Titulo { get; set; }
            public string Valor { get; set; }

            public Apartado() { }

            public Apartado(string valor) : this(null, valor) { }

            public Apartado(string titulo, string valor)
            {
                Titulo = titulo;
                Valor = valor;
            }
        }

        /// <summary>
        /// Fuentes, colores, márgenes y formato con que se pinta el texto.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class ParametrosPintado : IDisposable
        {
            public Image BolaApartado { get; set; }
            public Color ColorSombra { get; set; } = Color.Black;
            public Color ColorTexto { get; set; } = Color.Black;
            public bool DibujarSombra { get; set; }
            /// <summary>
            /// The same StringFormat is passed to MeasureString and to DrawString, so wrapping and
            /// alignment are identical when measuring and when painting.
            /// </summary>
            public StringFormat FormatoTexto { get; set; } = new StringFormat();
            public Font FuenteNormal { get; set; } = new Font("Segoe UI", 8.25F, FontStyle.Regular);
            public Font FuenteTitulo { get; set; } = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            public int MargenX { get; set; }
            public int MargenY { get; set; }

            /// <summary>
            /// Disposes whichever fonts and format are assigned at that moment, including ones a
            /// caller set; painting with this instance afterwards would use disposed objects.
            /// </summary>
            public void Dispose()
            {
                if (FuenteNormal != null) FuenteNormal.Dispose();
                if (FuenteTitulo != null) FuenteTitulo.Dispose();
                if (FormatoTexto != null) FormatoTexto.Dispose();
            }
        }

        #endregion

        #region Propiedades

        private string _Titulo;
        private string _Descripcion;

        /// <summary>
        /// Se lanza cuando cambia el título, la descripción o los apartados.
        /// </summary>
        public event Delegate_Modificado Modificado;

        public string Titulo
        {
            get { return _Titulo; }
            // Raises Modificado on every assignment, even when the value is unchanged.
            set { _Titulo = value; OnModificado(); }
        }

        public string Descripcion
        {
            get { return _Descripcion; }
            set { _Descripcion = value; OnModificado(); }
        }

        public object Tag { get; set; }

        /// <summary>
        /// Getter-only, so the list instance is fixed for the object's life and the ListChanged
        /// handler wired in the constructor stays attached.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<Apartado> Apartados { get; } = new BindingList<Apartado>();

        public PGTextoCompuesto()
        {
            // Adding, removing or replacing an Apartado raises Modificado. Changing Titulo or
            // Valor of an Apartado already in the list raises nothing, because Apartado does not
            // notify property changes.
            Apartados.ListChanged += (s, e) => OnModificado();
        }

        private void OnModificado()
        {
            if (Modificado != null)
                Modificado(this);
        }

        #endregion

        #region Pintado

        /// <summary>
        /// Pinta (si <paramref name="pintar"/>) el texto en el área y devuelve el tamaño que ocupa
        /// con el ancho de <paramref name="tamaño"/> (o el del área si es 0).
        /// </summary>
        public static Size Pintar(Graphics g, PGTextoCompuesto texto, Rectangle area, bool pintar, Size tamaño, ParametrosPintado parametros)
        {
            if (parametros == null)
                parametros = new ParametrosPintado();
            // Usable text width. With tamaño.Width 0, area.Width 200 and MargenX 5, the width is
            // 200 - 10 = 190.
            int ancho = (tamaño.Width > 0 ? tamaño.Width : area.Width) - 2 * parametros.MargenX;
            // With no text or no room, returns only the vertical margins, e.g. MargenY 4 gives
            // height 8.
            if (texto == null || ancho <= 0)
                return new Size(Math.Max(0, tamaño.Width), 2 * parametros.MargenY);

            int y = area.Y + parametros.MargenY;
            int x = area.X + parametros.MargenX;
            y += Bloque(g, texto.Titulo, parametros.FuenteTitulo, x, y, ancho, pintar, parametros);
            y += Bloque(g, texto.Descripcion, parametros.FuenteNormal, x, y, ancho, pintar, parametros);
            foreach (Apartado apartado in texto.Apartados)
            {
                int xApartado = x;
                if (parametros.BolaApartado != null)
                {
                    // The bullet is a square as tall as the normal font, and the section text
                    // starts 2 pixels to its right.
                    int lado = parametros.FuenteNormal.Height;
                    if (pintar)
                        g.DrawImage(parametros.BolaApartado, new Rectangle(x, y, lado, lado));
                    xApartado += lado + 2;
                }
                // The section title and value share the narrowed width, and the value starts just
                // below the title.
                int alto = Bloque(g, apartado.Titulo, parametros.FuenteTitulo, xApartado, y, ancho - (xApartado - x), pintar, parametros);
                alto += Bloque(g, apartado.Valor, parametros.FuenteNormal, xApartado, y + alto, ancho - (xApartado - x), pintar, parametros);
                y += alto;
            }
            // Returns the full width again, margins included. With MargenY 4, a 15-pixel title and
            // nothing else, y ends at area.Y + 19, so the height is 19 + 4 = 23.
            return new Size(ancho + 2 * parametros.MargenX, y - area.Y + parametros.MargenY);
        }

        /// <summary>
        /// Mide y pinta un bloque de texto; devuelve su alto.
        /// </summary>
        private static int Bloque(Graphics g, string cadena, Font fuente, int x, int y, int ancho, bool pintar, ParametrosPintado p)
        {
            // An empty string takes no vertical space at all.
            if (string.IsNullOrEmpty(cadena) || fuente == null || ancho <= 0)
                return 0;
            SizeF medida = g.MeasureString(cadena, fuente, ancho, p.FormatoTexto);
            // Rounds the measured height up, so the integer height returned at the end never cuts
            // off the last line.
            RectangleF rect = new RectangleF(x, y, ancho, (float)Math.Ceiling(medida.Height));
            if (pintar)
            {
                if (p.DibujarSombra)
                {
                    // The shadow is drawn first, one pixel right and down, so the text then covers
                    // all of it except that offset edge.
                    using (SolidBrush sombra = new SolidBrush(p.ColorSombra))
                        g.DrawString(cadena, fuente, sombra, new RectangleF(rect.X + 1, rect.Y + 1, rect.Width, rect.Height), p.FormatoTexto);
                }
                using (SolidBrush pincel = new SolidBrush(p.ColorTexto))
                    g.DrawString(cadena, fuente, pincel, rect, p.FormatoTexto);
            }
            return (int)rect.Height;
        }

        #endregion
    }
}
