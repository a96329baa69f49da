// Sustituto de Microsoft ReportViewer (Microsoft.Reporting.WebForms): el visor web solo guarda la
// definición, los orígenes de datos y los parámetros de su informe local; no presenta nada.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Xml;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>Visor web de informes.</summary>
    public class ReportViewer
    {
        public LocalReport LocalReport { get; private set; } = new LocalReport();

        /// <summary>Descarta el informe actual.</summary>
        public void Reset() { LocalReport = new LocalReport(); }
    }

    /// <summary>Informe local del visor web: definición, datos y parámetros.</summary>
    public sealed class LocalReport
    {
        public string ReportEmbeddedResource { get; set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public bool EnableExternalImages { get; set; }

        internal XmlDocument Definicion { get; private set; }

        internal Dictionary<string, string> Parametros { get; } = new Dictionary<string, string>();

        public void LoadReportDefinition(Stream report)
        {
            var doc = new XmlDocument();
            doc.Load(report);
            Definicion = doc;
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters) Parametros[p.Name] = p.Value;
        }

        /// <summary>Sin efecto: no hay página que volver a presentar.</summary>
        public void Refresh() { }
    }

    /// <summary>Origen de datos con nombre.</summary>
    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue) { Name = name; Value = dataSourceValue; }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource> { }

    /// <summary>Parámetro de informe.</summary>
    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Value = value; }

        public string Name { get; private set; }

        internal string Value { get; private set; }
    }
}
