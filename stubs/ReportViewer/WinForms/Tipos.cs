// Sustituto de Microsoft ReportViewer (Microsoft.Reporting.WinForms): parámetros, orígenes de datos,
// avisos, modo de zoom y los argumentos de los eventos del visor.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>Parámetro de informe: nombre y valores.</summary>
    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values.Add(value);
        }

        public string Name { get; private set; }

        public StringCollection Values { get; } = new StringCollection();
    }

    /// <summary>Origen de datos con nombre de un informe local.</summary>
    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    /// <summary>Orígenes de datos de un informe local.</summary>
    public sealed class ReportDataSourceCollection : Collection<ReportDataSource> { }

    /// <summary>Aviso de la generación de un informe (el sustituto no genera ninguno).</summary>
    public sealed class Warning { }

    /// <summary>Modo de zoom del visor.</summary>
    public enum ZoomMode { FullPage, PageWidth, Percent }

    /// <summary>Formato de exportación del visor.</summary>
    public sealed class RenderingExtension
    {
        internal RenderingExtension(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs e);

    /// <summary>Fin de la presentación del informe en el visor.</summary>
    public sealed class RenderingCompleteEventArgs : EventArgs
    {
        internal RenderingCompleteEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; private set; }
    }

    public delegate void ExportEventHandler(object sender, ReportExportEventArgs e);

    /// <summary>Petición de exportación desde la barra del visor; se puede cancelar.</summary>
    public sealed class ReportExportEventArgs : CancelEventArgs
    {
        internal ReportExportEventArgs(RenderingExtension extension) { Extension = extension; }

        public RenderingExtension Extension { get; private set; }
    }

    public delegate void ReportErrorEventHandler(object sender, ReportErrorEventArgs e);

    /// <summary>Error producido al presentar el informe.</summary>
    public sealed class ReportErrorEventArgs : EventArgs
    {
        internal ReportErrorEventArgs(Exception exception) { Exception = exception; }

        public Exception Exception { get; private set; }

        public bool Handled { get; set; }
    }
}
