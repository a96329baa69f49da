// Sustituto de Microsoft ReportViewer: lo que el sustituto muestra, imprime y escribe en PDF de un
// informe local (título, columnas y filas), leído de la definición RDLC cargada y de sus datos.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.Reporting.Comun
{
    /// <summary>
    /// Contenido plano de un informe: título, títulos de columna y filas ya convertidas a texto.
    /// </summary>
    internal sealed class ContenidoInforme
    {
        #region Propiedades

        /// <summary>Título del informe (parámetro TituloInforme).</summary>
        public string Titulo { get; private set; } = "";

        /// <summary>Títulos de las columnas mostradas.</summary>
        public List<string> Columnas { get; } = new List<string>();

        /// <summary>Filas mostradas, una cadena por columna.</summary>
        public List<string[]> Filas { get; } = new List<string[]>();

        #endregion

        #region Construcción

        /// <summary>
        /// Lee el contenido. Las columnas salen de la primera tabla de la definición (títulos de la
        /// cabecera y campo de cada celda de detalle); sin definición se muestran todas las
        /// columnas de la tabla de datos.
        /// </summary>
        public static ContenidoInforme Crear(XmlDocument definicion, DataTable datos, IDictionary<string, string> parametros)
        {
            var contenido = new ContenidoInforme();
            string titulo;
            if (parametros.TryGetValue("TituloInforme", out titulo) && titulo != null)
                contenido.Titulo = titulo;
            if (datos == null)
                return contenido;

            List<KeyValuePair<string, string>> columnas = LeerColumnas(definicion, datos);
            foreach (var c in columnas)
                contenido.Columnas.Add(c.Key);
            foreach (DataRow fila in datos.Rows)
                contenido.Filas.Add(columnas.Select(c => Texto(c.Value == null ? null : fila[c.Value])).ToArray());
            return contenido;
        }

        /// <summary>
        /// Pares (título, columna de datos) de la primera tabla de la definición.
        /// </summary>
        private static List<KeyValuePair<string, string>> LeerColumnas(XmlDocument definicion, DataTable datos)
        {
            var resultado = new List<KeyValuePair<string, string>>();
            XmlElement tabla = definicion == null ? null : definicion.GetElementsByTagName("Table").OfType<XmlElement>().FirstOrDefault();
            if (tabla != null)
            {
                // Nombre de campo del informe -> columna de la tabla (DataField)
                var campos = new Dictionary<string, string>();
                foreach (XmlElement campo in definicion.GetElementsByTagName("Field"))
                {
                    XmlElement dataField = campo.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "DataField");
                    campos[campo.GetAttribute("Name")] = dataField != null ? dataField.InnerText : campo.GetAttribute("Name");
                }
                List<string> titulos = TextosDeFila(tabla, "Header");
                List<string> valores = TextosDeFila(tabla, "Details");
                for (int i = 0; i < valores.Count; i++)
                {
                    Match m = Regex.Match(valores[i], @"Fields!(\w+)\.Value");
                    string columna = null;
                    if (m.Success)
                    {
                        string campo;
                        columna = campos.TryGetValue(m.Groups[1].Value, out campo) ? campo : m.Groups[1].Value;
                        if (!datos.Columns.Contains(columna)) columna = null;
                    }
                    string titulo = i < titulos.Count ? titulos[i] : (columna ?? "");
                    resultado.Add(new KeyValuePair<string, string>(titulo, columna));
                }
            }
            if (resultado.Count == 0)
            {
                foreach (DataColumn c in datos.Columns)
                    resultado.Add(new KeyValuePair<string, string>(c.ColumnName, c.ColumnName));
            }
            return resultado;
        }

        /// <summary>
        /// Valores de los cuadros de texto de la primera fila de la sección dada (Header o Details)
        /// que es hija directa de la tabla.
        /// </summary>
        private static List<string> TextosDeFila(XmlElement tabla, string seccion)
        {
            XmlElement nodo = tabla.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == seccion);
            XmlElement fila = nodo == null ? null : nodo.GetElementsByTagName("TableRow").OfType<XmlElement>().FirstOrDefault();
            if (fila == null)
                return new List<string>();
            return fila.GetElementsByTagName("Textbox").OfType<XmlElement>()
                .Select(t => t.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "Value").Select(x => x.InnerText).FirstOrDefault() ?? "")
                .ToList();
        }

        /// <summary>
        /// Texto de un valor: vacío para nulos, fecha corta para fechas sin hora, Sí/No para lógicos.
        /// </summary>
        private static string Texto(object valor)
        {
            if (valor == null || valor == DBNull.Value) return "";
            if (valor is bool) return (bool)valor ? "Sí" : "No";
            if (valor is DateTime)
            {
                DateTime f = (DateTime)valor;
                return f.TimeOfDay == TimeSpan.Zero ? f.ToShortDateString() : f.ToString();
            }
            if (valor is byte[]) return "";
            return valor.ToString();
        }

        #endregion
    }
}
