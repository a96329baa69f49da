/*
 * Shows search results as a printable report in a WinForms ReportViewer and adds a tab-separated
 * CSV export of the same results. ActualizarControl stores the configuration and result table,
 * clears the hidden-field list and has PGInformeGenerador build the report, then refreshes the
 * viewer. The viewer's rendering events keep a busy flag that Imprimir checks, so a print request
 * made mid-render is held and the dialog opens when rendering completes. ActualizarReportViewerWeb
 * fills a WebForms viewer instead: it loads an embedded RDLC template, replaces its dataset with
 * one built from the DataTable columns, and rewrites the "TablaDatos" table through
 * CrearTablaDatos. It then sets the title, text, count and logo parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.IO;
using PelveBex.Properties;
using System.Reflection;
using PelveBex.Clases.Areas.PGBuscador;
using Microsoft.Reporting.WinForms;
using System.Xml;
using PelveBex.Clases;

namespace PelveBex
{
    /// <summary>
    /// Display mode that renders results as a report; it supports printing, cannot open a row, and
    /// returns no selection.
    /// </summary>
    [Serializable]
    public class PGModoVisualizacionBuscador_Report : PGModoVisualizacionBuscador
    {
        /// <summary>
        /// Configuration from the last ActualizarControl or ActualizarReportViewerWeb call; CSV
        /// export and the template rewriting read it, so one of those calls must come first.
        /// </summary>
        private PGConfigBuscador _ConfiguracionBuscador;
        /// <summary>
        /// Viewer created by CrearControlInterno; Imprimir and the rendering-complete handler open
        /// the print dialog through it.
        /// </summary>
        private ReportViewer _Report;
        /// <summary>
        /// Passed to the report generator and used to pick the Texto_Parametros text and the
        /// ModoInforme parameter.
        /// </summary>
        private bool _ModoInforme;
        /// <summary>
        /// True between the viewer's RenderingBegin and RenderingComplete events.
        /// </summary>
        private bool _Procesando;
        /// <summary>
        /// Set when Imprimir is called during rendering; the rendering-complete handler reads it
        /// and then clears it.
        /// </summary>
        private bool _ImprimirAlFinal;
        /// <summary>
        /// Stays false until a report has been generated or loaded; Imprimir refuses to print while
        /// it is false.
        /// </summary>
        private bool _Lleno;
        /// <summary>
        /// Table last passed to ActualizarControl; the CSV export works on a copy of it.
        /// </summary>
        private DataTable _TableResultados;
        /// <summary>
        /// Fields left out of the report columns, matched by their Campo name; emptied at the start
        /// of each ActualizarControl.
        /// </summary>
        private List<PGCampoResultado> _ListaCamposOcultar = new List<PGCampoResultado>();

        public PGModoVisualizacionBuscador_Report()
            : base()
        {
            // A new instance has no report yet, so Imprimir shows the empty-report error until a
            // report is filled.
            _Lleno = false;
        }

        /// <summary>
        /// Entries are compared by Campo name and not by reference, so a second object with an
        /// already listed name is ignored.
        /// </summary>
        private void NuevoCampoAOcultar(PGCampoResultado campo)
        {
            // no añadimos repetidos
            if (_ListaCamposOcultar.Select(x => x.Campo).Contains(campo.Campo))
            {
                return;
            }
            _ListaCamposOcultar.Add(campo);
        }

        /// <summary>
        /// Every column loop in CrearTablaDatos applies this same test together with Mostrar, which
        /// keeps the header, detail, footer, group and width columns the same in number and order.
        /// </summary>
        private bool EsCampoOculto(PGCampoResultado campo)
        {
            return _ListaCamposOcultar.Select(x => x.Campo).Contains(campo.Campo);
        }

        private void VaciarListaCamposAOcultar()
        {
            _ListaCamposOcultar.Clear();
        }

        #region Implementación de abstractos
        /// <summary>
        /// Builds the viewer, hides several toolbar buttons and wires the rendering, export and
        /// error handlers. Fill docking means the fixed size and location only apply until the
        /// control is laid out.
        /// </summary>
        protected override System.Windows.Forms.Control CrearControlInterno(PGConfigBuscador config)
        {
            ReportViewer ret = new ReportViewer();
            ret.Dock = DockStyle.Fill;
            ret.Location = new System.Drawing.Point(0, 0);
            ret.Name = "_ReportResultados";
            ret.Size = new System.Drawing.Size(498, 509);
            ret.TabIndex = 0;
            // quitamos varios botones del toolbar
            ret.ShowBackButton = false;
            ret.ShowDocumentMapButton = false;
            ret.ShowPageNavigationControls = false;
            ret.ShowStopButton = false;
            ret.ZoomMode = ZoomMode.PageWidth;

            ret.ZoomPercent = 100;
            ret.BorderStyle = BorderStyle.None;
            // These two handlers keep _Procesando in step with rendering, which Imprimir relies on
            // to defer printing.
            ret.RenderingBegin += new System.ComponentModel.CancelEventHandler(this.report_RenderingBegin);
            ret.RenderingComplete += new RenderingCompleteEventHandler(this.report_RenderingComplete);
            // Lets the export handler cancel exports that have no extension.
            ret.ReportExport += new Microsoft.Reporting.WinForms.ExportEventHandler(this.Report_ReportExport);
            ret.ReportError += Report_ReportError;
            // Searches the viewer's child controls, at any depth, for the toolbar named
            // "toolStrip1" and then for its "export" item. The CSV entry depends on these internal
            // names.
            var encontrados = ret.Controls.Find("toolStrip1", true);
            ToolStripItem[] items = (encontrados[0] as ToolStrip).Items.Find("export", false);
            if (items.Length > 0)
            {
                var e = items[0] as ToolStripDropDownButton;
                // The CSV entry is added when the dropdown opens, not now.
                e.DropDownOpening += Dropdown_DropDownOpening;
            }
            _Report = ret;
            return ret;
        }

        /// <summary>
        /// Runs on every opening of the export dropdown; the "CSV" key check keeps later openings
        /// from adding a second entry.
        /// </summary>
        private void Dropdown_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripDropDown menu = (sender as ToolStripDropDownButton).DropDown;
            if (!menu.Items.ContainsKey("CSV"))
                menu.Items.Add(new ToolStripButton("CSV", null, ExportToCSV_Click, "CSV"));
        }

        /// <summary>
        /// Exports the current results as tab-separated text, after removing the fields marked not
        /// to show and renaming the shown ones to their titles.
        /// </summary>
        private void ExportToCSV_Click(object sender, EventArgs e)
        {
            // Se exporta una copia: la tabla la siguen usando la ventana y la rejilla
            DataTable tablaExportar = _TableResultados.Copy();
            // quitar campos no visibles y renombrarlos
            for (int i = _ConfiguracionBuscador.CamposResultado.Count-1; i >=0; i--)
            {
                PGCampoResultado c = _ConfiguracionBuscador.CamposResultado[i];
                int colTabla = tablaExportar.Columns.IndexOf(c.Campo);
                if (colTabla < 0)
                    continue;

                if (!c.Mostrar)
                {
                    tablaExportar.Columns.RemoveAt(colTabla);
                }
                else
                {
                    tablaExportar.Columns[colTabla].ColumnName = c.Titulo;
                }
            }
            var exportador = new ExportarACSV();
            exportador.Separador = "\t";
            exportador.GuardarDataTableEnFichero(tablaExportar, _ConfiguracionBuscador.Titulo, true);
        }

        /// <summary>
        /// Viewer errors are written to the log together with their exception.
        /// </summary>
        private void Report_ReportError(object sender, ReportErrorEventArgs e)
        {
            PGLog.LogError("Error mostrando resultado de informe en ReportViewer", e.Exception);
        }

        /// <summary>
        /// Exports that carry an extension pass through unchanged; only the extension-less case
        /// below is cancelled.
        /// </summary>
        private void Report_ReportExport(object sender, Microsoft.Reporting.WinForms.ReportExportEventArgs e)
        {
            // si es extension null es que el formateo es refresh que se lanza solo
            // no lo permitimos para que no se cuelgue
            if (e.Extension == null)
            {
                e.Cancel = true;
                return;
            }
        }

        private void report_RenderingBegin(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _Procesando = true;
        }

        /// <summary>
        /// If Imprimir was called during rendering, the print dialog opens now. The flag is cleared
        /// either way, so one request prints at most once.
        /// </summary>
        private void report_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            _Procesando = false;
            if (_ImprimirAlFinal)
            {
                _Report.PrintDialog();
            }
            _ImprimirAlFinal = false;
        }

        /// <summary>
        /// Rewrites the children of the template table so that its columns match the visible,
        /// non-hidden result fields. Detail, header, footer and group rows are rebuilt by cloning
        /// their first template cell once per field, and column widths are shared out over the
        /// report width.
        /// </summary>
        private void CrearTablaDatos(DataTable t, XmlNode tabla, XmlDocument doc, String reportNS, string designerNS)
        {
            // The report width is taken from a Width element whose parent is Report. The text
            // before "cm" is parsed after "." becomes the current culture's decimal separator, so
            // "18.5cm" reads as 18.5 under a comma culture. If no such element exists, the width
            // stays 0.
            XmlNodeList nodelist = doc.GetElementsByTagName("Width");

            double widthTotal = 0;
            foreach (XmlNode it in nodelist)
            {
                if (it.ParentNode.Name == "Report")
                {
                    widthTotal = Double.Parse(it.InnerText.Substring(0, it.InnerText.IndexOf("cm")).Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                }
            }

            // Grouping expression used by both table groups. Spaces become underscores to match
            // the field names built in AnadirCampos, so "Tipo cita" gives
            // "=Fields!Tipo_cita.Value". It is empty when no group field is set.
            string valorAgrupacion;
            if (string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo))
                valorAgrupacion = "";
            else
                valorAgrupacion = "=Fields!" + _ConfiguracionBuscador.CampoGrupo.Replace(' ', '_') + ".Value";

            // Only the child elements named DataSetName, Details, Header, Footer, TableColumns and
            // TableGroups are changed; any other child is left as in the template.
            foreach (XmlNode n in tabla.ChildNodes)
            {
                if (n.Name == "DataSetName")
                {
                    // Binds the table to the dataset named "DataSource" that
                    // ActualizarReportViewerWeb creates, which is also the name of the data source
                    // it adds.
                    n.InnerText = "DataSource";
                }
                else if (n.Name == "Details")
                {
                    int nCampos = 0;

                    // The second detail row holds the extra-info line. If the extra-info field is
                    // configured to show, the row is hidden whenever that field is null. Otherwise
                    // the row is always hidden.
                    XmlNode vis = BuscaNodoPorNombre(n.ChildNodes[0].ChildNodes[1].ChildNodes, "Visibility");
                    if (vis != null)
                    {
                        var col = _ConfiguracionBuscador.CamposResultado.FirstOrDefault(x => x.Campo == _ConfiguracionBuscador.CampoInfoExtra);
                        if (col != null && col.Mostrar)
                        {
                            vis.ChildNodes[0].InnerText = "=IIF(IsNothing(Fields!" + _ConfiguracionBuscador.CampoInfoExtra.Replace(' ', '_') + ".Value),true,false)";
                        }
                        else
                        {
                            vis.ChildNodes[0].InnerText = "true";
                        }
                    }

                    // The first cell of the first detail row is cloned as a template before the
                    // row is emptied. Each visible field then gets its own copy, named Col_0,
                    // Col_1 and so on, so that every textbox has a distinct name.
                    XmlNode tablecell = n.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    XmlNode celdaPlantilla = tablecell.ChildNodes[0].CloneNode(true);

                    tablecell.RemoveAll();
                    foreach (PGCampoResultado c in _ConfiguracionBuscador.CamposResultado)
                    {
                        if (!c.Mostrar || EsCampoOculto(c))
                            continue;

                        XmlNode step = celdaPlantilla.CloneNode(true);
                        XmlNode nodoCampo = step.ChildNodes[0].ChildNodes[0];
                        nodoCampo.Attributes["Name"].Value = "Col_" + nCampos.ToString();
                        foreach (XmlNode v in nodoCampo)
                        {
                            if (v.Name == "rd:DefaultName")
                            {
                                v.InnerText = "Col_" + nCampos.ToString();
                            }
                            else if (v.Name == "Value")
                            {
                                DataColumn dc = null;
                                // Finds the DataColumn named exactly like the field. When there is
                                // none, the bool test is skipped and the field's Formato decides
                                // the expression.
                                foreach (DataColumn dci in t.Columns)
                                {
                                    if (dci.ColumnName == c.Campo)
                                    {
                                        dc = dci;
                                        break;
                                    }
                                }
                                // Bool columns take precedence over Formato. A null value shows as
                                // empty text, and true or false show as the Yes or No resource
                                // texts.
                                if (dc != null && dc.DataType == typeof(bool))
                                {
                                    v.InnerText = "=IIF(IsNothing(Fields!" + c.Campo.Replace(' ', '_') + ".Value),\"\",IIF(Fields!" + c.Campo.Replace(' ', '_') + ".Value,\"" + Resources.GestorClase_CampoSiNo_Si + "\",\"" + Resources.GestorClase_CampoSiNo_No + "\"))";
                                }
                                else if (c.Formato == PGCampoResultado.FormatoResultado.Dinero)
                                {
                                    v.InnerText = "=FormatNumber(Fields!" + c.Campo.Replace(' ', '_') + ".Value, 2,true, false, true)";
                                }
                                else if (c.Formato == PGCampoResultado.FormatoResultado.Fecha)
                                {
                                    v.InnerText = "=FormatDateTime(Fields!" + c.Campo.Replace(' ', '_') + ".Value, DateFormat.ShortDate)";
                                }
                                else
                                {
                                    v.InnerText = "=Fields!" + c.Campo.Replace(' ', '_') + ".Value";
                                }
                            }
                        }

                        tablecell.AppendChild(step);
                        nCampos++;
                    }

                    // In the extra-info row, the first child of the first cell receives the number
                    // of detail columns just created, for example "5". The Value of that cell's
                    // report item then shows the extra-info field, or empty text when it is null.
                    // This relies on the template's element order.
                    tablecell = BuscaNodoPorNombre(n.ChildNodes[0].ChildNodes[1].ChildNodes, "TableCells");
                    if (tablecell != null)
                    {
                        XmlNode cells = tablecell.ChildNodes[0].ChildNodes[0];
                        cells.InnerText = nCampos.ToString();
                        XmlElement infoExtra = BuscaNodoPorNombre(cells.ParentNode.ChildNodes[1].ChildNodes[0].ChildNodes, "Value");
                        if (infoExtra != null)
                        {
                            if (!String.IsNullOrEmpty(_ConfiguracionBuscador.CampoInfoExtra))
                            {
                                infoExtra.InnerText = "=IIF(IsNothing(Fields!" + _ConfiguracionBuscador.CampoInfoExtra.Replace(' ', '_') + ".Value),  \"\", Fields!" + _ConfiguracionBuscador.CampoInfoExtra.Replace(' ', '_') + ".Value)";
                            }
                            else
                            {
                                infoExtra.InnerText = "";
                            }
                        }
                    }
                }
                else if (n.Name == "Header")
                {
                    // Header cells follow the same clone pattern, named Header_n, and show each
                    // field's title. The UserSort contents are replaced by a SortExpression on the
                    // field, so that clicking a column header sorts by that column.
                    int nCampos = 0;

                    XmlNode tablecell = n.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    XmlNode celdaPlantilla = tablecell.ChildNodes[0].CloneNode(true);

                    tablecell.RemoveAll();
                    foreach (PGCampoResultado c in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (EsCampoOculto(c))
                            continue;
                        XmlNode step = celdaPlantilla.CloneNode(true);
                        XmlNode statics = step.ChildNodes[0].ChildNodes[0];
                        statics.Attributes["Name"].Value = "Header_" + nCampos.ToString();
                        foreach (XmlNode v in statics)
                        {
                            if (v.Name == "rd:DefaultName")
                            {
                                v.InnerText = "Header_" + nCampos.ToString();
                            }
                            else if (v.Name == "Value")
                            {
                                v.InnerText = c.Titulo;
                            }
                            else if (v.Name == "UserSort")
                            {
                                v.RemoveAll();
                                XmlNode sortexp = doc.CreateElement("SortExpression", reportNS);
                                sortexp.InnerText = "=Fields!" + c.Campo.Replace(' ', '_') + ".Value";
                                v.AppendChild(sortexp);
                            }
                        }
                        tablecell.AppendChild(step);
                        nCampos++;
                    }
                }
                else if (n.Name == "Footer")
                {
                    // Footer cells are cloned with empty values, one per column, so that the
                    // footer row has as many cells as the rebuilt columns.
                    int nCampos = 0;

                    XmlNode tablecell = n.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    XmlNode celdaPlantilla = tablecell.ChildNodes[0].CloneNode(true);

                    tablecell.RemoveAll();
                    foreach (PGCampoResultado c in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (EsCampoOculto(c))
                            continue;
                        XmlNode step = celdaPlantilla.CloneNode(true);
                        XmlNode statics = step.ChildNodes[0].ChildNodes[0];
                        statics.Attributes["Name"].Value = "Footer_" + nCampos.ToString();
                        foreach (XmlNode v in statics)
                        {
                            if (v.Name == "rd:DefaultName")
                            {
                                v.InnerText = "Footer_" + nCampos.ToString();
                            }
                            else if (v.Name == "Value")
                            {
                                v.InnerText = "";
                            }
                        }
                        tablecell.AppendChild(step);
                        nCampos++;
                    }
                }
                else if (n.Name == "TableColumns")
                {
                    // Column widths are proportional to a character length per column. A field's
                    // Longitud is used when it is positive; otherwise the length is the longest of
                    // the title and the cell texts across all rows. Any length below 8 is raised
                    // to 8.
                    int nCampos = _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar).Where(x => !EsCampoOculto(x)).Count();
                    double[] longs = new double[nCampos];
                    double sumLongs = 0;
                    // With no rows this loop never runs, so every entry stays 0, ends at 8, and
                    // the columns come out equal whatever their Longitud.
                    foreach (DataRow dr in t.Rows)
                    {
                        int i = 0;
                        foreach (PGCampoResultado c in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                        {
                            if (EsCampoOculto(c))
                                continue;
                            if (c.Longitud > 0)
                            {
                                longs[i] = c.Longitud;
                            }
                            else
                            {
                                longs[i] = Math.Max(longs[i], Math.Max(c.Titulo.Length, dr[c.Campo].ToString().Length));
                            }
                            i++;
                        }
                    }
                    for (int i = 0; i < nCampos; i++)
                    {
                        if (longs[i] < 8)
                        {
                            longs[i] = 8;
                        }
                        sumLongs += longs[i];
                    }

                    n.RemoveAll();
                    int col = 0;
                    foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (EsCampoOculto(campo))
                            continue;
                        XmlElement tableCol = doc.CreateElement("TableColumn", reportNS);
                        XmlElement width = doc.CreateElement("Width", reportNS);
                        // Example: report width 18 and two columns with lengths 10 and 30 give a
                        // sum of 40. After 0.08 per column is taken off, 17.84 remains, so the
                        // widths are 4.46 and 13.38.
                        double num = ((((longs[col]) / sumLongs) * (widthTotal - (0.08 * nCampos))));

                        // The RDL text needs "." as its decimal point, so a culture separator is
                        // swapped back, turning "4,46cm" into "4.46cm".
                        width.InnerText = (num.ToString() + "cm").Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                        tableCol.AppendChild(width);
                        n.AppendChild(tableCol);
                        col++;
                    }
                }
                else if (n.Name == "TableGroups")
                {
                    // The template has two table groups. The first, at index 0, is the outer group
                    // with its heading row; the second, at index 1, holds the per-column header
                    // and the totals footer. Both group on valorAgrupacion.
                    int groups = 0;

                    XmlNode group = BuscaNodoPorNombre(n.ChildNodes[groups].ChildNodes, "Grouping");
                    XmlNode exprgrp = group.ChildNodes[0].ChildNodes[0];
                    exprgrp.InnerText = valorAgrupacion;
                    // When grouping is requested but results stay on the same sheet, and the first
                    // group has a PageBreakAtEnd element, that page break is turned off.
                    if(!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && _ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet && BuscaNodoPorNombre(BuscaNodoPorNombre(n.ChildNodes[0].ChildNodes, "Grouping").ChildNodes, "PageBreakAtEnd") is XmlNode saltoPagina)
                    {
                        saltoPagina.InnerText = "false";
                    }

                    XmlNode tablegroup_header = BuscaNodoPorNombre(n.ChildNodes[groups].ChildNodes, "Header");
                    if (tablegroup_header != null)
                    {
                        XmlNode vis = BuscaNodoPorNombre(tablegroup_header.ChildNodes[0].ChildNodes[0].ChildNodes, "Visibility");
                        // The outer group heading row is made visible only when a group field is
                        // set and each group goes to its own sheet.
                        if (vis != null && !string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && !_ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet)
                        {
                            vis.ChildNodes[0].InnerText = "false";
                        }

                        XmlNode tablecell = BuscaNodoPorNombre(tablegroup_header.ChildNodes[0].ChildNodes[0].ChildNodes, "TableCells");

                        // In the heading row, the first cell is edited in place and not cloned.
                        // Its first child receives a count computed from the shown fields.
                        XmlNode celdaPlantilla = tablecell.ChildNodes[0];

                        // The count starts from the shown, non-hidden fields. It then drops the
                        // group field (when groups use separate sheets), the extra-info field and
                        // the audio field, and subtracts one. Example: 6 shown fields, of which
                        // one is the group field, with separate sheets, give 5 − 1 = "4".
                        List<PGCampoResultado> camposAMostrar = _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar).Where(x => !EsCampoOculto(x)).ToList();

                        PGCampoResultado c2 = _ConfiguracionBuscador.CamposResultado.FirstOrDefault(x => x.Campo == _ConfiguracionBuscador.CampoGrupo);
                        if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && !_ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet)
                        {
                            camposAMostrar.RemoveAll(x => x.Campo == _ConfiguracionBuscador.CampoGrupo);
                        }
                        if (!String.IsNullOrEmpty(_ConfiguracionBuscador.CampoInfoExtra))
                        {
                            camposAMostrar.RemoveAll(x => x.Campo == _ConfiguracionBuscador.CampoInfoExtra);
                        }
                        if (!String.IsNullOrEmpty(_ConfiguracionBuscador.CampoAudio))
                        {
                            camposAMostrar.RemoveAll(x => x.Campo == _ConfiguracionBuscador.CampoAudio);
                        }
                        XmlNode colspan = celdaPlantilla.ChildNodes[0];
                        int titles = camposAMostrar.Count() - 1;
                        colspan.InnerText = titles.ToString();
                        XmlNode content = celdaPlantilla.ChildNodes[1].ChildNodes[0];
                        content.Attributes["Name"].Value = "Agrupar";
                        foreach (XmlNode v in content)
                        {
                            if (v.Name == "rd:DefaultName")
                            {
                                v.InnerText = "Agrupar";
                            }
                            else if (v.Name == "Value")
                            {
                                // The group label uses the group field's title when that field is
                                // among the configured result fields, and the raw CampoGrupo name
                                // otherwise, followed by the group value.
                                if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo))
                                {
                                    if(c2 != null)
                                        v.InnerText = "=\"" + c2.Titulo + ": \"&Fields!" + _ConfiguracionBuscador.CampoGrupo.Replace(' ', '_') + ".Value";
                                    else
                                        v.InnerText = "=\"" + _ConfiguracionBuscador.CampoGrupo + ": \"&Fields!" + _ConfiguracionBuscador.CampoGrupo.Replace(' ', '_') + ".Value";
                                }
                                else
                                {
                                    v.InnerText = "";
                                }
                            }
                        }

                        // el texto de resultados
                        foreach (XmlNode v in tablecell.ChildNodes[1].ChildNodes[0].ChildNodes[0])
                        {
                            if (v.Name == "Value")
                            {
                                v.InnerText = "=\"Resultados:\"&CountRows()";
                            }
                        }
                    }

                    groups++;

                    // The inner group's header and footer cells are rebuilt from clones of their
                    // first cells, one pair per column, indexed by j.
                    group = BuscaNodoPorNombre(n.ChildNodes[groups].ChildNodes, "Grouping");
                    group.ChildNodes[0].ChildNodes[0].InnerText = valorAgrupacion;

                    XmlNode tablegroup_group = BuscaNodoPorNombre(n.ChildNodes[groups].ChildNodes, "Header");
                    XmlNode tablegroup_groupf = BuscaNodoPorNombre(n.ChildNodes[groups].ChildNodes, "Footer");
                    XmlNode cellgroup_header = BuscaNodoPorNombre(tablegroup_group.ChildNodes[0].ChildNodes[0].ChildNodes, "TableCells");
                    XmlNode celdaPlantillaCabecera = cellgroup_header.ChildNodes[0].CloneNode(true);
                    cellgroup_header.RemoveAll();

                    XmlNode cellgroup_group = BuscaNodoPorNombre(tablegroup_groupf.ChildNodes[0].ChildNodes[0].ChildNodes, "TableCells");
                    int j = 0;
                    XmlNode celdaPlantillaPie = cellgroup_group.ChildNodes[0].CloneNode(true);
                    cellgroup_group.RemoveAll();

                    // If no configured field, shown or not, has a footer action, no "Total" label
                    // is written and the footer visibility is left unchanged. Otherwise the footer
                    // row is made visible and the first column without an aggregate shows "Total".
                    bool ponerEtiquetaTotal = true;
                    if (!_ConfiguracionBuscador.CamposResultado.Any(x => x.Accion != PGCampoResultado.AccionFooter.Nada))
                    {
                        ponerEtiquetaTotal = false;
                    }
                    else
                    {
                        XmlNode vis = BuscaNodoPorNombre(tablegroup_groupf.ChildNodes[0].ChildNodes[0].ChildNodes, "Visibility");
                        if (vis != null)
                        {
                            vis.ChildNodes[0].InnerText = "false";
                        }
                    }

                    foreach (PGCampoResultado c in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (EsCampoOculto(c))
                            continue;
                        string field = "Fields!" + c.Campo.Replace(' ', '_') + ".Value";
                        XmlNode step = celdaPlantillaCabecera.CloneNode(true);
                        XmlNode statics = step.ChildNodes[0].ChildNodes[0];
                        statics.Attributes["Name"].Value = "HeaderGroup_" + j.ToString();
                        foreach (XmlNode v in statics)
                        {
                            if (v.Name == "rd:DefaultName")
                            {
                                v.InnerText = "HeaderGroup_" + j.ToString();
                            }
                            else if (v.Name == "Value")
                            {
                                v.InnerText = c.Titulo;
                            }
                            else if (v.Name == "UserSort")
                            {
                                v.RemoveAll();
                                XmlNode sortexp = doc.CreateElement("SortExpression", reportNS);
                                sortexp.InnerText = "=" + field;
                                v.AppendChild(sortexp);
                            }
                        }
                        cellgroup_header.AppendChild(step);

                        step = celdaPlantillaPie.CloneNode(true);
                        statics = step.ChildNodes[0].ChildNodes[0];
                        statics.Attributes["Name"].Value = "FooterGroup_" + j.ToString();
                        foreach (XmlNode v in statics)
                        {
                            if (v.Name == "rd:DefaultName")
                            {
                                v.InnerText = "FooterGroup_" + j.ToString();
                            }
                            else if (v.Name == "Value")
                            {
                                // This changes the configuration object itself: the field becomes
                                // a plain sum with hour-and-minute format, and later calls see it
                                // that way.
                                if (c.Accion == PGCampoResultado.AccionFooter.SumarHorasMinutos)
                                {
                                    c.Accion = PGCampoResultado.AccionFooter.Sumar;
                                    c.Formato = PGCampoResultado.FormatoResultado.HoraYMinutos;
                                }

                                // Contar gives a count of the column in the group. Sumar picks an
                                // expression that calls the report's Code functions with the
                                // column index j as the second argument. A Formato not listed in
                                // the switch, such as Fecha, leaves the cell empty.
                                if (c.Accion == PGCampoResultado.AccionFooter.Contar)
                                {
                                    v.InnerText = "=Count(" + field + ")";
                                }
                                else if (c.Accion == PGCampoResultado.AccionFooter.Sumar)
                                {
                                    string campo = "";
                                    switch (c.Formato)
                                    {
                                        case PGCampoResultado.FormatoResultado.HoraYMinutos:
                                            campo = "=Code.IntAHorasMinutos(Sum(Code.DaMinutos(" + field + ")), " + j.ToString() + ")";
                                            break;
                                        case PGCampoResultado.FormatoResultado.MinutosYSegundos:
                                            campo = "=Code.IntAMinutosSegundos(Sum(Code.DaSegundos(" + field + ")), " + j.ToString() + ")";
                                            break;
                                        case PGCampoResultado.FormatoResultado.Dinero:
                                            campo = "=Code.AddDecimal(FormatNumber(Sum(CDec(" + field + ")), 2,true,false,true), " + j.ToString() + ")";
                                            break;
                                        case PGCampoResultado.FormatoResultado.Nada:
                                            campo = "=Code.AddInteger(Sum(CInt(" + field + ")), " + j.ToString() + ")";
                                            break;
                                        default:
                                            campo = "";
                                            break;
                                    }
                                    v.InnerText = campo;
                                }
                                else
                                {
                                    // Only the first non-aggregating column receives "Total"; the
                                    // flag is cleared afterwards so that the rest stay empty.
                                    if (ponerEtiquetaTotal)
                                    {
                                        v.InnerText = "=\"Total\"";
                                        ponerEtiquetaTotal = false;
                                    }
                                    else
                                    {
                                        v.InnerText = "";
                                    }

                                }
                            }
                        }
                        cellgroup_group.AppendChild(step);

                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search for the first entry whose qualified name, prefix included, matches
        /// exactly; returns null when there is none.
        /// </summary>
        private XmlElement BuscaNodoPorNombre(XmlNodeList lista, String nombre)
        {
            foreach (var item in lista)
            {
                if ((item as XmlElement).Name == nombre)
                {
                    return item as XmlElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds one Field per DataColumn. Name uses underscores for spaces, as the expressions in
        /// CrearTablaDatos do. DataField keeps the real column name, and rd:TypeName holds the .NET
        /// type name. Example: a DateTime column "Fecha alta" gives Name Fecha_alta, DataField
        /// "Fecha alta" and System.DateTime.
        /// </summary>
        private void AnadirCampos(DataTable t, XmlNode dataset, XmlDocument doc, String reportNS, string designerNS)
        {
            XmlElement fields = doc.CreateElement("Fields", reportNS);
            foreach (DataColumn c in t.Columns)
            {
                XmlElement n = doc.CreateElement("Field", reportNS);
                XmlAttribute attr = doc.CreateAttribute("Name");
                attr.Value = c.ColumnName.Replace(' ', '_');
                n.Attributes.Append(attr);
                XmlElement dataField = doc.CreateElement("DataField", reportNS);
                dataField.InnerText = c.ColumnName;
                n.AppendChild(dataField);
                XmlElement typeName = doc.CreateElement("rd:TypeName", designerNS);
                typeName.InnerText = c.DataType.ToString();
                n.AppendChild(typeName);
                fields.AppendChild(n);
            }
            dataset.AppendChild(fields);
        }

        /// <summary>
        /// Hands the configuration, the hidden-field list, the data and the mode to
        /// PGInformeGenerador, then marks the report filled so that Imprimir allows printing.
        /// </summary>
        private void GenerarInforme(ReportViewer informe, DataTable dataTable)
        {
            PGInformeGenerador.GenerarInforme(_ConfiguracionBuscador, _ListaCamposOcultar, dataTable, informe, _ModoInforme);

            _Lleno = true;
        }

        /// <summary>
        /// Builds the report definition for a WebForms viewer in memory from the embedded template.
        /// Its steps: replace the dataset, rewrite the TablaDatos table, load the definition, bind
        /// the DataTable as "DataSource" and set the parameters.
        /// </summary>
        public void ActualizarReportViewerWeb(DataTable dataTable, PGConfigBuscador config, Microsoft.Reporting.WebForms.ReportViewer informe)
        {
            _ConfiguracionBuscador = config;

            String reportNS = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
            String designerNS = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";

            XmlDocument doc = new XmlDocument();

            // Reset clears the viewer's previous definition before the new one is loaded.
            informe.Reset();

            Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("PelveBex.Ventanas.InformeTablaAgrupada.rdlc");
            doc.Load(resource);

            XmlNodeList dssets = doc.GetElementsByTagName("DataSets");
            // The template's datasets are removed so that the single dataset built below is the
            // one the table binds to.
            foreach (XmlNode it in dssets[0].ChildNodes)
                dssets[0].RemoveChild(it);

            XmlNode dataset = doc.CreateElement("DataSet", reportNS);
            XmlAttribute attr = doc.CreateAttribute("Name");
            attr.Value = "DataSource";
            dataset.Attributes.Append(attr);
            AnadirCampos(dataTable, dataset, doc, reportNS, designerNS);

            // The query points at a placeholder data source with empty command text; the rows come
            // from the DataTable bound as a ReportDataSource further down.
            XmlNode query = doc.CreateElement("Query", reportNS);
            XmlNode dsource = doc.CreateElement("DataSourceName", reportNS);
            dsource.InnerText = "DummyDataSource";
            query.AppendChild(dsource);
            XmlNode ctext = doc.CreateElement("CommandText", reportNS);
            query.AppendChild(ctext);

            XmlNode genrd = doc.CreateElement("rd:UseGenericDesigner", designerNS);
            genrd.InnerText = "true";
            query.AppendChild(genrd);

            dataset.AppendChild(query);

            XmlNode dat = doc.CreateElement("rd:DataSetInfo", designerNS);
            XmlNode cn = doc.CreateElement("rd:DataSetName", designerNS);
            cn.InnerText = "DataSet";
            dat.AppendChild(cn);
            XmlNode tn = doc.CreateElement("rd:TableName", designerNS);
            tn.InnerText = dataTable.TableName;
            dat.AppendChild(tn);
            XmlNode odsType = doc.CreateElement("rd:ObjectDataSourceType", designerNS);
            odsType.InnerText = dataTable.GetType().FullName;
            dat.AppendChild(odsType);
            dataset.AppendChild(dat);

            dssets[0].AppendChild(dataset);

            // Only Table elements whose Name attribute is "TablaDatos" are rewritten; other tables
            // keep their template content.
            foreach (XmlNode v in doc.GetElementsByTagName("Table"))
            {
                if (v.Attributes["Name"].Value == "TablaDatos")
                {
                    CrearTablaDatos(dataTable, v, doc, reportNS, designerNS);
                }
            }

            // The edited document is saved to memory and rewound so that LoadReportDefinition
            // reads it from the start.
            MemoryStream stream = new MemoryStream();
            doc.Save(stream);
            stream.Seek(0, SeekOrigin.Begin);
            var configNucleo = PGConfiguracionNucleo.DeBD();

            // Clearing the embedded resource name makes the viewer use the definition loaded from
            // the stream.
            informe.LocalReport.ReportEmbeddedResource = null;
            informe.LocalReport.LoadReportDefinition(stream);
            informe.LocalReport.DataSources.Clear();
            informe.LocalReport.DataSources.Add(new Microsoft.Reporting.WebForms.ReportDataSource("DataSource", dataTable));
            // Null centre names and null descriptions are sent as empty strings. Texto_Totales is
            // the resource text followed by ": " and the row count. ModoInforme is sent as "True"
            // or "False".
            List<Microsoft.Reporting.WebForms.ReportParameter> listaParam = new List<Microsoft.Reporting.WebForms.ReportParameter>();
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("TituloInforme", _ConfiguracionBuscador.Titulo));
            if (configNucleo.NombreCentro != null)
                listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("CentroInforme", configNucleo.NombreCentro));
            else
                listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("CentroInforme", ""));
            if (_ConfiguracionBuscador.Descripcion == null)
                listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Descripcion", ""));
            else
                listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Descripcion", _ConfiguracionBuscador.Descripcion));
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Parametros", _ConfiguracionBuscador.DescripcionBusqueda));
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Texto_Descripcion", Resources.PGVisorInformes_TextoDescripcion));
            if (_ModoInforme)
                listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Texto_Parametros", Resources.PGVisorInformes_TextoParametrosInforme));
            else
                listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Texto_Parametros", Resources.PGVisorInformes_TextoParametrosBuscador));
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Texto_Tabla", Resources.PGVisorInformes_TextoTabla));
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Texto_Totales", Resources.PGVisorInformes_TextoTotales + ": " + dataTable.Rows.Count));
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Texto_NPagina", Resources.PGVisorInformes_TextoNPagina));
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("ModoInforme", _ModoInforme.ToString()));
            // The centre's logo, or the default logo resource when the centre has none, is encoded
            // as PNG and passed as a Base64 string in the Imagen parameter.
            MemoryStream ms = new System.IO.MemoryStream();
            // si el centro tiene logo ponemos el suyo en lugar de la imagen por defecto
            if (configNucleo.LogoCentro != null)
                configNucleo.LogoCentro.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            else
                Resources.Logo_FENBENIA.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Seek(0, SeekOrigin.Begin);
            byte[] bytes = ms.ToArray();
            listaParam.Add(new Microsoft.Reporting.WebForms.ReportParameter("Imagen", System.Convert.ToBase64String(bytes)));
            informe.LocalReport.EnableExternalImages = true;
            informe.LocalReport.SetParameters(listaParam);

            // Marks the report filled, as GenerarInforme does for the WinForms path.
            _Lleno = true;


            // cleanup
            resource.Close();
            stream.Close();
            ms.Close();
            informe.LocalReport.Refresh();
        }
        #endregion

        #region Interfaz IModoVisualizacionBuscador
        /// <summary>
        /// Acts only when the control is a ReportViewer. The table is stored for CSV export and the
        /// hidden-field list is cleared before generation so that entries from the previous result
        /// set do not carry over. The report is then refreshed.
        /// </summary>
        public override void ActualizarControl(DataTable tabla, PGConfigBuscador config)
        {
            _ConfiguracionBuscador = config;

            // dependiendo del tipo de modo que sea tenemos que hacer una cosa u otra
            if (Control is ReportViewer)
            {
                _TableResultados = tabla;
                VaciarListaCamposAOcultar();
                ReportViewer informe = Control as ReportViewer;

                GenerarInforme(informe, tabla);

                informe.LocalReport.Refresh();
                informe.RefreshReport();
            }
        }

        /// <summary>
        /// This mode has no row selection, so the selection and result readers return null.
        /// </summary>
        public override List<int> LeerSeleccion(PGConfigBuscador config)
        {
            return null;
        }

        public override List<DataRow> LeerResultadosBusqueda()
        {
            return null;
        }

        public override List<int> LeerIDResultadoBusqueda(PGConfigBuscador config)
        {
            return null;
        }

        public override string Nombre
        {
            get { return Resources.PGBuscador_NombreModoReport; }
        }

        /// <summary>
        /// Opening a result from the report is not allowed; printing is.
        /// </summary>
        public override bool PermiteAbrir
        {
            get { return false; }
        }

        public override bool PermiteImprimir
        {
            get { return true; }
        }

        public override bool ModoInforme
        {
            get
            {
                return _ModoInforme;
            }
            set
            {
                _ModoInforme = value;
            }
        }

        /// <summary>
        /// Printing passes three checks. During rendering the request is deferred to the
        /// rendering-complete handler. Before any report is filled an error is shown. If the
        /// viewer's non-public CanPrintNow property exists and reads false, an error is shown. When
        /// that property is not found, the dialog opens anyway.
        /// </summary>
        public override void Imprimir()
        {
            if (_Procesando)
            {
                _ImprimirAlFinal = true;
                return;
            }
            if (!_Lleno)
            {
                PGMessageBox.Error(Resources.PGBuscador_ErrorImprimiendoInformeVacio, Resources.PGBuscador_Error);
                return;
            }

            var prop = _Report.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(x => x.Name == "CanPrintNow");
            if (prop != null && !(bool)prop.GetValue(_Report, null))
            {
                PGMessageBox.Error(Resources.PGBuscador_NoSePuedeImprimirInforme, Resources.PGBuscador_Error);
                return;
            }
            _Report.PrintDialog();
        }

        public override Image Imagen
        {
            get { return Properties.Resources.VistaPrevia; }
        }

        public override List<DataRow> LeerDataRowsSeleccionados(DataTable tabla)
        {
            return null;
        }

        public override string Descripcion
        {
            get { return Resources.PGBuscador_DescripcionModoReport; }
        }

        /// <summary>
        /// Rows cannot be selected in a report, so this does nothing.
        /// </summary>
        public override void SeleccionarDataRows(List<DataRow> rows)
        {
        }
        #endregion
    }
}
