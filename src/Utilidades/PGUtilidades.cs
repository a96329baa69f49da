using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PelveBex
{
    /// <summary>
    /// Utilidades generales del framework: imágenes e iconos, textos, atributos, controles de
    /// solo lectura y lectura de la licencia.
    /// </summary>
    public static partial class PGUtilidades
    {
        /// <summary>
        /// Si el proceso puede mostrar ventanas al usuario. Bajo Mono Environment.UserInteractive es
        /// siempre falso: allí lo es cuando hay pantalla (DISPLAY).
        /// </summary>
        public static bool UsuarioInteractivo
        {
            get { return Environment.UserInteractive || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")); }
        }

        #region Imágenes

        /// <summary>
        /// Genera un bitmap del tamaño dado con la imagen estirada a ese tamaño; null si no hay imagen.
        /// </summary>
        public static Bitmap GenerarBitmapDeImagen(this Image imagen, Size tamaño)
        {
            if (imagen == null || tamaño.Width <= 0 || tamaño.Height <= 0)
                return null;
            Bitmap bitmap = new Bitmap(tamaño.Width, tamaño.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(imagen, new Rectangle(Point.Empty, tamaño));
            }
            return bitmap;
        }

        /// <summary>
        /// Mayor tamaño con las proporciones de <paramref name="tamaño"/> que cabe en <paramref name="maximo"/>.
        /// </summary>
        public static Size CuadrarSinDeformar(this Size tamaño, Size maximo)
        {
            if (tamaño.Width <= 0 || tamaño.Height <= 0)
                return maximo;
            double escala = Math.Min((double)maximo.Width / tamaño.Width, (double)maximo.Height / tamaño.Height);
            return new Size(Math.Max(1, (int)(tamaño.Width * escala)), Math.Max(1, (int)(tamaño.Height * escala)));
        }

        /// <summary>
        /// Mayor rectángulo con las proporciones de <paramref name="area"/> que cabe, centrado, en <paramref name="pantalla"/>.
        /// </summary>
        public static RectangleF CuadrarSinDeformar(RectangleF area, RectangleF pantalla)
        {
            if (area.Width <= 0 || area.Height <= 0)
                return pantalla;
            float escala = Math.Min(pantalla.Width / area.Width, pantalla.Height / area.Height);
            float ancho = area.Width * escala;
            float alto = area.Height * escala;
            return new RectangleF(pantalla.X + (pantalla.Width - ancho) / 2, pantalla.Y + (pantalla.Height - alto) / 2, ancho, alto);
        }

        /// <summary>
        /// Crea un icono a partir de un bitmap; null si no se puede.
        /// </summary>
        public static Icon IconoDeBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
                return null;
            try
            {
                IntPtr hIcono = bitmap.GetHicon();
                Icon icono = (Icon)Icon.FromHandle(hIcono).Clone();
                User32.DestroyIcon(hIcono);
                return icono;
            }
            catch (Exception ex)
            {
                PGLog.LogError("No se ha podido crear el icono", ex);
                return null;
            }
        }

        /// <summary>
        /// Funciones de user32.dll.
        /// </summary>
        public static class User32
        {
            [DllImport("user32.dll", EntryPoint = "DestroyIcon", SetLastError = true)]
            private static extern bool DestroyIconNativo(IntPtr hIcono);

            /// <summary>
            /// Libera un icono creado con GetHicon. Bajo Mono user32 no tiene DestroyIcon: no hace nada y devuelve false.
            /// </summary>
            public static bool DestroyIcon(IntPtr hIcono)
            {
                if (Type.GetType("Mono.Runtime") != null)
                    return false;
                try
                {
                    return DestroyIconNativo(hIcono);
                }
                catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
                {
                    return false;
                }
            }
        }

        #endregion

        #region Textos

        /// <summary>
        /// Parte un texto en líneas de como mucho <paramref name="caracteresPorLinea"/> caracteres, cortando entre palabras.
        /// </summary>
        /// <param name="texto">Texto a partir.</param>
        /// <param name="caracteresPorLinea">Caracteres máximos por línea.</param>
        /// <param name="puntosSuspensivos">Si se recorta por <paramref name="maxLineas"/>, la última línea acaba en "...".</param>
        /// <param name="maxLineas">Líneas máximas (0: sin límite).</param>
        public static string CrearParrafo(string texto, int caracteresPorLinea, bool puntosSuspensivos = false, int maxLineas = 0)
        {
            if (string.IsNullOrEmpty(texto) || caracteresPorLinea <= 0)
                return texto;

            List<string> lineas = new List<string>();
            StringBuilder linea = new StringBuilder();
            foreach (string palabraOriginal in texto.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string palabra = palabraOriginal;
                while (palabra.Length > caracteresPorLinea)
                {
                    if (linea.Length > 0)
                    {
                        lineas.Add(linea.ToString());
                        linea.Clear();
                    }
                    lineas.Add(palabra.Substring(0, caracteresPorLinea));
                    palabra = palabra.Substring(caracteresPorLinea);
                }
                if (palabra.Length == 0)
                    continue;
                if (linea.Length > 0 && linea.Length + 1 + palabra.Length > caracteresPorLinea)
                {
                    lineas.Add(linea.ToString());
                    linea.Clear();
                }
                if (linea.Length > 0)
                    linea.Append(' ');
                linea.Append(palabra);
            }
            if (linea.Length > 0)
                lineas.Add(linea.ToString());

            if (maxLineas > 0 && lineas.Count > maxLineas)
            {
                lineas = lineas.Take(maxLineas).ToList();
                if (puntosSuspensivos)
                {
                    string ultima = lineas[maxLineas - 1];
                    if (ultima.Length + 3 > caracteresPorLinea)
                        ultima = ultima.Substring(0, Math.Max(0, caracteresPorLinea - 3));
                    lineas[maxLineas - 1] = ultima + "...";
                }
            }
            return string.Join("\n", lineas);
        }

        /// <summary>
        /// Divide una cadena en dos partes de longitud parecida, cortando por el espacio más cercano al centro.
        /// </summary>
        public static void DividirCadena(string cadena, out string parte1, out string parte2)
        {
            parte1 = cadena ?? "";
            parte2 = "";
            int centro = parte1.Length / 2;
            int mejor = -1;
            for (int i = 0; i < parte1.Length; i++)
            {
                if (parte1[i] == ' ' && (mejor < 0 || Math.Abs(i - centro) < Math.Abs(mejor - centro)))
                    mejor = i;
            }
            if (mejor >= 0)
            {
                parte2 = parte1.Substring(mejor + 1);
                parte1 = parte1.Substring(0, mejor);
            }
        }

        /// <summary>
        /// Cierto si la cadena es null o vacía.
        /// </summary>
        public static bool IsNullOrEmpty(this string cadena)
        {
            return string.IsNullOrEmpty(cadena);
        }

        /// <summary>
        /// Cadena de formato de fecha (DateTime.ToString / DateTimePicker.CustomFormat) de un PGFormatoFecha.
        /// </summary>
        public static string FormatoDePGFormatoFecha(PGFormatoFecha formato)
        {
            switch (formato)
            {
                case PGFormatoFecha.Fecha: return "dd/MM/yyyy";
                case PGFormatoFecha.Fecha_Hora: return "dd/MM/yyyy HH:mm";
                case PGFormatoFecha.Fecha_Hora_Segundo: return "dd/MM/yyyy HH:mm:ss";
                case PGFormatoFecha.Fecha_Hora_Segundo_Milisegundo: return "dd/MM/yyyy HH:mm:ss.fff";
                case PGFormatoFecha.Hora: return "HH:mm";
                case PGFormatoFecha.Hora_Minuto: return "HH:mm";
                case PGFormatoFecha.Hora_Segundo: return "HH:mm:ss";
                case PGFormatoFecha.Hora_Segundo_Milisegundo: return "HH:mm:ss.fff";
                case PGFormatoFecha.Año: return "yyyy";
                case PGFormatoFecha.Mes: return "MMMM";
                case PGFormatoFecha.Mes_Año: return "MM/yyyy";
                case PGFormatoFecha.Dia_Mes: return "dd/MM";
                case PGFormatoFecha.DiaSemana: return "dddd";
                default: return "dd/MM/yyyy";
            }
        }

        #endregion

        #region Atributos

        /// <summary>
        /// Devuelve el atributo de un miembro (propiedad o tipo) cuya clase se llama <paramref name="nombre"/> o <paramref name="nombre"/>Attribute; null si no lo tiene.
        /// </summary>
        public static object DarAtributo(MemberInfo miembro, string nombre)
        {
            if (miembro == null || nombre == null)
                return null;
            return Attribute.GetCustomAttributes(miembro, true)
                .FirstOrDefault(a => a.GetType().Name == nombre || a.GetType().Name == nombre + "Attribute");
        }

        /// <summary>
        /// Cierto salvo que la propiedad lleve [Browsable(false)].
        /// </summary>
        public static bool DarAtributoVisible(PropertyInfo propiedad)
        {
            BrowsableAttribute visible = DarAtributo(propiedad, "Browsable") as BrowsableAttribute;
            return visible == null || visible.Browsable;
        }

        #endregion

        #region Controles

        /// <summary>
        /// Pone en solo lectura (o la quita) un control: los que tienen ReadOnly lo usan; los demás
        /// se deshabilitan, salvo etiquetas y contenedores, cuyos hijos se tratan uno a uno.
        /// </summary>
        public static void SoloLecturaControl(Control control, bool soloLectura)
        {
            if (control == null || control is Label)
                return;
            PropertyInfo propiedad = control.GetType().GetProperty("ReadOnly", typeof(bool));
            if (propiedad != null && propiedad.CanWrite)
                propiedad.SetValue(control, soloLectura, null);
            else if (control is Panel || control is GroupBox || control is TableLayoutPanel || control is FlowLayoutPanel || control is UserControl)
                SoloLecturaContenedor(control, soloLectura);
            else
                control.Enabled = !soloLectura;
        }

        /// <summary>
        /// Pone en solo lectura (o la quita) cada control de un contenedor.
        /// </summary>
        public static void SoloLecturaContenedor(Control contenedor, bool soloLectura)
        {
            if (contenedor == null)
                return;
            foreach (Control control in contenedor.Controls)
                SoloLecturaControl(control, soloLectura);
        }

        #endregion

        #region Licencia

        /// <summary>
        /// Comprueba la firma XML (XML-DSig, RSA, firma envolvente de todo el documento) del texto
        /// de licencia guardado con la clave pública dada (&lt;RSAKeyValue&gt;). Devuelve el XML de la
        /// licencia sin la firma sólo si la firma es válida; null en cualquier otro caso.
        /// </summary>
        public static string LeerLicencia(string clavePublica, string texto)
        {
            if (string.IsNullOrEmpty(clavePublica) || string.IsNullOrEmpty(texto))
                return null;
            try
            {
                XmlDocument documento = new XmlDocument();
                documento.PreserveWhitespace = true;
                documento.XmlResolver = null;
                using (XmlReader lector = XmlReader.Create(new System.IO.StringReader(texto), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    documento.Load(lector);

                XmlNodeList firmas = documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                if (firmas.Count != 1 || firmas[0].ParentNode != documento.DocumentElement)
                    return null;

                SignedXml firmado = new SignedXml(documento);
                firmado.LoadXml((XmlElement)firmas[0]);

                // Sólo vale una referencia al documento entero.
                if (firmado.SignedInfo.References.Count != 1 || ((Reference)firmado.SignedInfo.References[0]).Uri != "")
                    return null;

                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.PersistKeyInCsp = false;
                    rsa.FromXmlString(clavePublica);
                    if (!firmado.CheckSignature(rsa))
                        return null;
                }

                documento.DocumentElement.RemoveChild(firmas[0]);
                return documento.DocumentElement.OuterXml;
            }
            catch (Exception ex)
            {
                PGLog.LogError("Licencia no válida", ex);
                return null;
            }
        }

        #endregion
    }
}
