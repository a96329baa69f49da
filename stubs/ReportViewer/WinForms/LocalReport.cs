// Sustituto de Microsoft ReportViewer (Microsoft.Reporting.WinForms.LocalReport): guarda la
// definición RDLC, los orígenes de datos y los parámetros; Render("PDF") escribe un PDF sencillo
// con el título y las filas del primer origen de datos.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Reporting.Comun;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Informe local: definición, datos y parámetros.
    /// </summary>
    public sealed class LocalReport
    {
        #region Campos

        private XmlDocument _Definicion;
        private readonly Dictionary<string, string> _Parametros = new Dictionary<string, string>();

        #endregion

        #region Propiedades

        /// <summary>Nombre del recurso incrustado con la definición (el proyecto lo deja a null).</summary>
        public string ReportEmbeddedResource { get; set; }

        /// <summary>Orígenes de datos del informe.</summary>
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        /// <summary>Permite imágenes externas (sin efecto en el sustituto).</summary>
        public bool EnableExternalImages { get; set; }

        /// <summary>Definición cargada, o null.</summary>
        internal XmlDocument Definicion { get { return _Definicion; } }

        /// <summary>Se produce al cambiar la definición, los datos o los parámetros con Refresh.</summary>
        internal event EventHandler Actualizado;

        #endregion

        #region Métodos

        /// <summary>Carga la definición RDLC del flujo.</summary>
        public void LoadReportDefinition(Stream report)
        {
            var doc = new XmlDocument();
            doc.Load(report);
            _Definicion = doc;
        }

        /// <summary>
        /// Fija los parámetros. Como el informe real, rechaza un parámetro que la definición no declara.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            HashSet<string> declarados = null;
            if (_Definicion != null)
                declarados = new HashSet<string>(_Definicion.GetElementsByTagName("ReportParameter").OfType<XmlElement>().Select(x => x.GetAttribute("Name")));
            foreach (ReportParameter p in parameters)
            {
                if (declarados != null && !declarados.Contains(p.Name))
                    throw new ArgumentException("El parámetro '" + p.Name + "' no está definido en este informe.");
                _Parametros[p.Name] = p.Values.Count > 0 ? p.Values[0] : null;
            }
        }

        /// <summary>Avisa al visor de que vuelva a mostrar el informe.</summary>
        public void Refresh()
        {
            Actualizado?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Genera el informe. Solo admite "PDF".
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("El sustituto de ReportViewer solo genera PDF.");
            mimeType = "application/pdf";
            encoding = null;
            fileNameExtension = "pdf";
            streams = new string[0];
            warnings = new Warning[0];
            return EscritorPdf.Escribir(Contenido());
        }

        /// <summary>Contenido plano del informe: título, columnas y filas.</summary>
        internal ContenidoInforme Contenido()
        {
            DataTable datos = DataSources.Select(d => d.Value).OfType<DataTable>().FirstOrDefault();
            return ContenidoInforme.Crear(_Definicion, datos, _Parametros);
        }

        #endregion
    }
}
