// Sustituto de Microsoft ReportViewer: escribe el contenido de un informe local como un PDF
// sencillo (A4, Helvetica, una línea por fila), que es lo que el sustituto da para Render("PDF").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Reporting.Comun
{
    /// <summary>
    /// Escritor de un PDF 1.4 de texto: título, cabecera de columnas y filas, con saltos de página.
    /// </summary>
    internal static class EscritorPdf
    {
        #region Constantes

        /// <summary>
        /// Page size, margins and font are fixed here whatever the loaded RDLC says, unlike
        /// ReportViewer, which takes the page size, margins and fonts from the report definition
        /// when it renders to PDF.
        /// </summary>
        private const float Ancho = 595f, Alto = 842f, Margen = 40f;
        private const float TamañoLetra = 9f, Interlinea = 12f;

        #endregion

        #region Escritura

        /// <summary>
        /// Devuelve los bytes del PDF del contenido.
        /// </summary>
        public static byte[] Escribir(ContenidoInforme contenido)
        {
            List<string> paginas = CrearPaginas(contenido);
            var objetos = new List<string>();
            objetos.Add("<< /Type /Catalog /Pages 2 0 R >>");
            var hijos = string.Join(" ", paginas.Select((p, i) => (4 + 2 * i) + " 0 R"));
            objetos.Add("<< /Type /Pages /Kids [" + hijos + "] /Count " + paginas.Count + " >>");
            objetos.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < paginas.Count; i++)
            {
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objetos.Add("<< /Length " + Latin1(paginas[i]).Length + " >>\nstream\n" + paginas[i] + "\nendstream");
            }

            var salida = new MemoryStream();
            Action<string> escribir = s => { byte[] b = Latin1(s); salida.Write(b, 0, b.Length); };
            escribir("%PDF-1.4\n");
            var posiciones = new List<long>();
            for (int i = 0; i < objetos.Count; i++)
            {
                posiciones.Add(salida.Position);
                escribir((i + 1) + " 0 obj\n" + objetos[i] + "\nendobj\n");
            }
            long xref = salida.Position;
            var sb = new StringBuilder();
            sb.Append("xref\n0 ").Append(objetos.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (long p in posiciones)
                sb.Append(p.ToString("0000000000")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objetos.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            escribir(sb.ToString());
            return salida.ToArray();
        }

        /// <summary>
        /// Flujos de contenido de cada página.
        /// </summary>
        private static List<string> CrearPaginas(ContenidoInforme contenido)
        {
            float[] xs = PosicionesColumnas(contenido);
            var paginas = new List<string>();
            StringBuilder pagina = null;
            float y = 0;
            Action nuevaPagina = () =>
            {
                if (pagina != null) paginas.Add(pagina.ToString());
                pagina = new StringBuilder();
                y = Alto - Margen;
                Linea(pagina, Margen, y, contenido.Titulo, 14f, float.MaxValue);
                y -= 2 * Interlinea;
                for (int c = 0; c < contenido.Columnas.Count; c++)
                    Linea(pagina, xs[c], y, contenido.Columnas[c], TamañoLetra, xs[c + 1] - xs[c]);
                y -= Interlinea;
            };
            nuevaPagina();
            foreach (string[] fila in contenido.Filas)
            {
                if (y < Margen) nuevaPagina();
                for (int c = 0; c < fila.Length; c++)
                    Linea(pagina, xs[c], y, fila[c], TamañoLetra, xs[c + 1] - xs[c]);
                y -= Interlinea;
            }
            paginas.Add(pagina.ToString());
            return paginas;
        }

        /// <summary>
        /// Posición x de cada columna (y el borde derecho al final), repartiendo el ancho útil
        /// según la longitud mayor de cada columna.
        /// </summary>
        private static float[] PosicionesColumnas(ContenidoInforme contenido)
        {
            int n = contenido.Columnas.Count;
            var pesos = new float[n];
            for (int c = 0; c < n; c++)
            {
                int largo = contenido.Columnas[c].Length;
                foreach (string[] fila in contenido.Filas) largo = Math.Max(largo, fila[c].Length);
                pesos[c] = Math.Max(4, Math.Min(largo, 40));
            }
            float total = pesos.Sum(), x = Margen;
            var xs = new float[n + 1];
            for (int c = 0; c < n; c++)
            {
                xs[c] = x;
                x += (Ancho - 2 * Margen) * pesos[c] / total;
            }
            xs[n] = Ancho - Margen;
            return xs;
        }

        /// <summary>
        /// Añade un texto en (x, y), recortado al ancho disponible.
        /// </summary>
        private static void Linea(StringBuilder sb, float x, float y, string texto, float tamaño, float anchoMax)
        {
            if (string.IsNullOrEmpty(texto)) return;
            texto = texto.Replace('\r', ' ').Replace('\n', ' ');
            int maxCaracteres = anchoMax == float.MaxValue ? 200 : Math.Max(1, (int)(anchoMax / (tamaño * 0.5f)) - 1);
            if (texto.Length > maxCaracteres) texto = texto.Substring(0, maxCaracteres);
            sb.Append("BT /F1 ").Append(tamaño.ToString(CultureInfo.InvariantCulture)).Append(" Tf ")
              .Append(x.ToString("0.##", CultureInfo.InvariantCulture)).Append(' ')
              .Append(y.ToString("0.##", CultureInfo.InvariantCulture)).Append(" Td (")
              .Append(Escapar(texto)).Append(") Tj ET\n");
        }

        /// <summary>
        /// Escapa una cadena literal de PDF; los caracteres fuera de Latin-1 se cambian por '?'.
        /// </summary>
        private static string Escapar(string texto)
        {
            var sb = new StringBuilder();
            foreach (char ch in texto)
            {
                if (ch == '(' || ch == ')' || ch == '\\') sb.Append('\\').Append(ch);
                else if (ch > 255) sb.Append('?');
                else sb.Append(ch);
            }
            return sb.ToString();
        }

        private static byte[] Latin1(string s)
        {
            return Encoding.GetEncoding(28591).GetBytes(s);
        }

        #endregion
    }
}
