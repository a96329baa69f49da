/*
 * Builds reports from a search result table and its search configuration. One path writes CSV
 * without the columns marked not to show. The other edits an RDLC template and renders it to PDF
 * or loads it into a ReportViewer. On the RDLC path the embedded template is loaded, its dataset
 * is replaced by one whose fields mirror the table's columns, and the hidden-field list grows by
 * binary columns, the grouping column and the extra-info column. The TablaDatos table's header,
 * detail, footer, column widths and group rows are then rebuilt with one cell per visible field,
 * and the edited XML is bound to the table and given title, text and logo parameters. Both the
 * hidden-field list and the configuration's CamposResultado are changed in place, so callers see
 * those changes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using System.Xml;
using System.Data;
using System.IO;
using System.Drawing.Imaging;
using PelveBex.Properties;
using PelveBex.Clases.Areas.PGBuscador;
using System.Globalization;

namespace PelveBex.Clases
{
    /// <summary>
    /// Stateless helper class; every member is static and all state travels through the arguments.
    /// </summary>
    public class PGInformeGenerador
    {
        /// <summary>
        /// Returns the results as CSV, with ";" as the default separator. A configured field is
        /// dropped only when it exists in the table and has Mostrar false. Table columns with no
        /// configuration entry are always exported.
        /// </summary>
        public static Stream GenerarInformeCSV(DataTable resultados, PGConfigBuscador configBuscador, string separador = ";")
        {
            // Works on a copy so that removing columns leaves the caller's table, which is also
            // used for the RDLC report, with all its columns.
            resultados = resultados.Copy();
            // Eliminar campos ocultos
            for (int i = configBuscador.CamposResultado.Count - 1; i >= 0; i--)
            {
                PGCampoResultado campo = configBuscador.CamposResultado[i];
                // IndexOf gives -1 for a configured field that has no matching column, and such
                // fields are skipped.
                int indice = resultados.Columns.IndexOf(campo.Campo);
                if (indice >= 0 && !campo.Mostrar)
                    resultados.Columns.RemoveAt(indice);
            }

            // The reduced table goes to ExportarACSV with the requested separator, and its
            // resulting stream is returned as is.
            return new ExportarACSV() { Separador = separador }.GuardarDataTableEnStream(resultados, false);
        }

        /// <summary>
        /// Renders the report to PDF bytes and writes them to fileName. FileMode.Create replaces
        /// any existing file with that name.
        /// </summary>
        public static void GenerarInformePDF(string fileName, PGConfigBuscador _ConfiguracionBuscador, List<PGCampoResultado> _ListaCamposOcultar, DataTable table)
        {
            Byte[] bytesInforme = GenerarInforme(_ConfiguracionBuscador, _ListaCamposOcultar, table);

            // The using block closes the file even if Write throws.
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                stream.Write(bytesInforme, 0, bytesInforme.Length);
            }
        }

        /// <summary>
        /// Same PDF bytes as GenerarInformePDF, returned in a MemoryStream positioned at the start
        /// so the caller can read it directly; disposing the stream is left to the caller.
        /// </summary>
        public static Stream GenerarInformeStream(PGConfigBuscador _ConfiguracionBuscador, List<PGCampoResultado> _ListaCamposOcultar, DataTable table)
        {
            Byte[] bytesInforme = GenerarInforme(_ConfiguracionBuscador, _ListaCamposOcultar, table);
            MemoryStream stream = new MemoryStream(bytesInforme);
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Fills a fresh ReportViewer through the public overload with _ModoInforme set to true, so
        /// the report-mode parameter texts are used, then renders it as PDF.
        /// </summary>
        private static Byte[] GenerarInforme(PGConfigBuscador _ConfiguracionBuscador, List<PGCampoResultado> _ListaCamposOcultar, DataTable table)
        {
            ReportViewer informe = new ReportViewer();
            GenerarInforme(_ConfiguracionBuscador, _ListaCamposOcultar, table, informe, true);

            string mimeType;
            string encoding;
            string fileNameExtension;
            string[] streams;
            Warning[] warnings;
            // Only the rendered bytes are returned; MIME type, encoding, extension, stream ids and
            // warnings are received into locals and go no further.
            return informe.LocalReport.Render("PDF", null, out mimeType, out encoding, out fileNameExtension, out streams, out warnings);
        }

        /// <summary>
        /// Rebuilds the viewer's report definition from the embedded template for the given table
        /// and configuration. The hidden-field list must be complete before CrearTablaDatos runs,
        /// because every section of the table filters fields through it. _ModoInforme picks the
        /// label for the search parameters and is also sent to the report as the ModoInforme
        /// parameter.
        /// </summary>
        public static void GenerarInforme(PGConfigBuscador _ConfiguracionBuscador, List<PGCampoResultado> _ListaCamposOcultar, DataTable dataTable, ReportViewer informe, bool _ModoInforme)
        {
            // These are the RDL 2005 report definition namespace and the report designer
            // namespace. Every element created below uses one of them so it matches the elements
            // already in the template.
            string reportNS = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
            string designerNS = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";

            XmlDocument doc = new XmlDocument();
            // Reset clears any earlier definition, data sources and parameters, so the same viewer
            // can be regenerated for another search.
            informe.Reset();

            // The template is read from an embedded resource of this assembly. The stream stays
            // open until the end of the method.
            Stream manifest = Assembly.GetExecutingAssembly().GetManifestResourceStream("PelveBex.Ventanas.InformeTablaAgrupada.rdlc");
            doc.Load(manifest);

            // Construimos dataset en tiempo de ejecución y cargamos el template
            XmlNodeList datasetNodeList = doc.GetElementsByTagName("DataSets");

            // Eliminar dataset por defecto
            foreach (XmlNode node in datasetNodeList[0].ChildNodes)
            {
                // Clears the first DataSets element so that only the dataset built below remains.
                datasetNodeList[0].RemoveChild(node);
            }

            // The dataset is named DataSource. The table's DataSetName is set to this name in
            // CrearTablaDatos, and the ReportDataSource added further down uses it too; all three
            // have to agree.
            XmlNode dataSetNode = doc.CreateElement("DataSet", reportNS);
            XmlAttribute attName = doc.CreateAttribute("Name");
            attName.Value = "DataSource";
            dataSetNode.Attributes.Append(attName);
            // Adds one Field per table column before the Query element. The field names are what
            // the Fields! expressions built later refer to.
            AnadirCampos(dataTable, dataSetNode, doc, reportNS, designerNS);
            // The query points at a placeholder data source and has an empty command text; the
            // rows come from the DataTable bound as a ReportDataSource, not from a query.
            XmlNode queryNode = doc.CreateElement("Query", reportNS);
            XmlNode queryDSNode = doc.CreateElement("DataSourceName", reportNS);
            queryDSNode.InnerText = "DummyDataSource";
            queryNode.AppendChild(queryDSNode);
            XmlNode cmdText = doc.CreateElement("CommandText", reportNS);
            queryNode.AppendChild(cmdText);
            XmlNode useGD = doc.CreateElement("rd:UseGenericDesigner", designerNS);
            useGD.InnerText = "true";
            queryNode.AppendChild(useGD);
            dataSetNode.AppendChild(queryNode);
            // The designer metadata records a fixed dataset name, the table's own name and the
            // full type name of the DataTable.
            XmlNode QryDSI = doc.CreateElement("rd:DataSetInfo", designerNS);
            XmlNode dsName = doc.CreateElement("rd:DataSetName", designerNS);
            dsName.InnerText = "DataSet";
            QryDSI.AppendChild(dsName);
            XmlNode tblName = doc.CreateElement("rd:TableName", designerNS);
            tblName.InnerText = dataTable.TableName;
            QryDSI.AppendChild(tblName);
            XmlNode objType = doc.CreateElement("rd:ObjectDataSourceType", designerNS);
            objType.InnerText = dataTable.GetType().FullName;
            QryDSI.AppendChild(objType);
            dataSetNode.AppendChild(QryDSI);
            // The finished dataset is appended to the DataSets element that was just emptied.
            datasetNodeList[0].AppendChild(dataSetNode);

            /* Infro multicentro */
            if (PGConfiguracionNucleo.DeBD().EsMulticentro)
            {
                /* Añadiomos columno para informar de centro en multicentro */
                if (!_ConfiguracionBuscador.CamposResultado.Any(x => x.Campo == "Centro"))
                {
                    // In multicentre mode a Centro field is added to the configuration object
                    // itself, so the addition stays after the call. The Any check keeps repeated
                    // calls from adding it twice.
                    PGCampoResultado nuevoCampo = new PGCampoResultado("Centro", "Centro");
                    _ConfiguracionBuscador.CamposResultado.Add(nuevoCampo);
                }
            }

            // Buscamos columnas que no vamos e nútilizar
            foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado)
            {
                // Finds the table column whose name matches the field exactly. A field with no
                // column leaves column null and is not hidden by this loop.
                DataColumn column = null;
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    if (dataColumn.ColumnName == campo.Campo)
                    {
                        column = dataColumn;
                        break;
                    }
                }

                // Columns holding byte[] are put on the hidden list, so they get no header,
                // detail, footer or width entry.
                if (column != null && column.DataType == typeof(byte[]))
                    NuevoCampoAOcultar(_ListaCamposOcultar, campo);
            }

            // No mostrar columna de agrupación si se van a mostrar los resultados en diferentes sheet
            if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && !_ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet)
            {
                // When groups go to separate sheets, the grouping column is hidden from the
                // regular columns. Its value is then shown in the group header label that
                // CrearTablaDatos builds.
                PGCampoResultado campoGrupo = _ConfiguracionBuscador.CamposResultado.FirstOrDefault(x => x.Campo == _ConfiguracionBuscador.CampoGrupo);

                if (campoGrupo != null)
                    NuevoCampoAOcultar(_ListaCamposOcultar, campoGrupo);
            }

            // No mostrar columna extra para poder añadir información de fila
            if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoInfoExtra))
            {
                // A visible extra-info field is taken out of the regular columns because
                // CrearTablaDatos shows it in its own detail row. A field with Mostrar false is
                // already excluded by the Mostrar filters.
                PGCampoResultado campoInfoExtra = _ConfiguracionBuscador.CamposResultado.FirstOrDefault(x => x.Campo == _ConfiguracionBuscador.CampoInfoExtra);

                if (campoInfoExtra != null && campoInfoExtra.Mostrar)
                    NuevoCampoAOcultar(_ListaCamposOcultar, campoInfoExtra);
            }

            // Only tables named TablaDatos are rebuilt; any other table in the template keeps its
            // original content.
            foreach (XmlNode nodeTable in doc.GetElementsByTagName("Table"))
            {
                if (nodeTable.Attributes["Name"].Value == "TablaDatos")
                {
                    CrearTablaDatos(_ConfiguracionBuscador, _ListaCamposOcultar, dataTable, nodeTable, doc, reportNS, designerNS);
                }
            }

            MemoryStream ms = new MemoryStream();
            PGConfiguracionNucleo configuracionNucleo = PGConfiguracionNucleo.DeBD();
            // The edited XML is saved to memory and rewound so that LoadReportDefinition reads it
            // from the first byte.
            doc.Save(ms);
            ms.Seek(0, SeekOrigin.Begin);
            // Clearing the embedded resource name makes the viewer use the definition loaded from
            // the stream instead of a resource.
            informe.LocalReport.ReportEmbeddedResource = null;
            informe.LocalReport.LoadReportDefinition(ms);
            informe.LocalReport.DataSources.Clear();
            // The name here must match the DataSet name written into the definition above, or the
            // report would find no data for the table.
            informe.LocalReport.DataSources.Add(new ReportDataSource("DataSource", dataTable));
            List<ReportParameter> mireportparameters = new List<ReportParameter>();

            // Parámetros con las cadenas de texto específicos para el idioma seleccionado
            mireportparameters.Add(new ReportParameter("TituloInforme", _ConfiguracionBuscador.Titulo));
            // A null centre name is sent as an empty string.
            if (configuracionNucleo.NombreCentro != null)
                mireportparameters.Add(new ReportParameter("CentroInforme", configuracionNucleo.NombreCentro));
            else
                mireportparameters.Add(new ReportParameter("CentroInforme", ""));

            // A null description is likewise sent as an empty string.
            if (_ConfiguracionBuscador.Descripcion == null)
                mireportparameters.Add(new ReportParameter("Descripcion", ""));
            else
                mireportparameters.Add(new ReportParameter("Descripcion", _ConfiguracionBuscador.Descripcion));

            // The search description is passed as it is, with no null check.
            mireportparameters.Add(new ReportParameter("Parametros", _ConfiguracionBuscador.DescripcionBusqueda));
            mireportparameters.Add(new ReportParameter("Texto_Descripcion", Resources.PGVisorInformes_TextoDescripcion));

            // Report mode and search mode use different labels for the search parameters section.
            if (_ModoInforme)
                mireportparameters.Add(new ReportParameter("Texto_Parametros", Resources.PGVisorInformes_TextoParametrosInforme));
            else
                mireportparameters.Add(new ReportParameter("Texto_Parametros", Resources.PGVisorInformes_TextoParametrosBuscador));

            mireportparameters.Add(new ReportParameter("Texto_Tabla", Resources.PGVisorInformes_TextoTabla));
            // The total label carries the table's row count after ": ", so 25 rows give the
            // resource text followed by ": 25".
            mireportparameters.Add(new ReportParameter("Texto_Totales", Resources.PGVisorInformes_TextoTotales + ": " + dataTable.Rows.Count));
            mireportparameters.Add(new ReportParameter("Texto_NPagina", Resources.PGVisorInformes_TextoNPagina));
            // Sent as the bool's text form, "True" or "False".
            mireportparameters.Add(new ReportParameter("ModoInforme", _ModoInforme.ToString()));

            // The centre logo, or the default logo resource when the centre has none, is encoded
            // as PNG and sent as a base64 string in the Imagen parameter.
            MemoryStream logoMS = new MemoryStream();
            if (configuracionNucleo.LogoCentro != null)
            {
                configuracionNucleo.LogoCentro.Save(logoMS, ImageFormat.Png);
            }
            else
            {
                Resources.Logo_FENBENIA.Save(logoMS, ImageFormat.Png);
            }
            logoMS.Seek(0, SeekOrigin.Begin);
            // ToArray copies the whole buffer whatever the stream position is.
            byte[] buffer = logoMS.ToArray();
            mireportparameters.Add(new ReportParameter("Imagen", Convert.ToBase64String(buffer)));
            informe.LocalReport.EnableExternalImages = true;

            // Any exception from SetParameters is swallowed, so the method still ends with the
            // definition and data source loaded.
            try
            {
                informe.LocalReport.SetParameters(mireportparameters);
            }
            catch
            {
                // No se ha encontrado el parámetro especificado
            }
            
            // The template stream, the definition stream and the logo stream are all closed only
            // after the definition and parameters have been handed to the viewer.
            manifest.Close();
            ms.Close();
            logoMS.Close();
        }

        /// <summary>
        /// Rewrites the children of the TablaDatos node, reaching its rows and cells by fixed
        /// positions in the template's structure. Header, detail, footer, width and group sections
        /// all walk CamposResultado in the same order and apply the same filter: Mostrar true and
        /// not on the hidden list. That keeps the nth cell of every row and the nth TableColumn on
        /// the same field.
        /// </summary>
        private static void CrearTablaDatos(PGConfigBuscador _ConfiguracionBuscador, List<PGCampoResultado> _ListaCamposOcultar, DataTable t, XmlNode tabla, XmlDocument doc, string reportNS, string designerNS)
        {
            //Tamaño informe
            XmlNodeList nl = doc.GetElementsByTagName("Width");
            // The report width stays 0 if the template has no Width directly under Report. If
            // there is more than one, the last one read wins.
            double width = 0;
            foreach (XmlNode node in nl)
            {
                // The text before "cm" is parsed after its "." becomes the current decimal
                // separator. With a comma culture, "18.5cm" becomes "18,5" and parses as 18.5.
                if (node.ParentNode.Name == "Report")
                    width = double.Parse(node.InnerText.Substring(0, node.InnerText.IndexOf("cm")).Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            }

            // Group expression shared by both group levels. Spaces turn into underscores to match
            // the field names made by AnadirCampos, so "Tipo Cliente" gives
            // "=Fields!Tipo_Cliente.Value". Without a grouping field it stays empty.
            string fieldGrupo = "";
            if (string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo))
                fieldGrupo = "";
            else
                fieldGrupo = "=Fields!" + _ConfiguracionBuscador.CampoGrupo.Replace(' ', '_') + ".Value";

            foreach (XmlNode child in tabla.ChildNodes)
            {
                if (child.Name == "DataSetName")
                {
                    // Points the table at the dataset built in GenerarInforme.
                    child.InnerText = "DataSource";
                }
                else if (child.Name == "Details") //Campos de detalle
                {
                    // Counts the detail cells that are created. The extra-info row uses this count
                    // afterwards.
                    int numCol = 0;

                    // The second row of the details holds the extra-info text.
                    XmlNode detalleVisibility = BuscaNodoPorNombre(child.ChildNodes[0].ChildNodes[1].ChildNodes, "Visibility");

                    // With a visible extra-info field, that row is hidden only for rows whose
                    // value is Nothing. Otherwise it is always hidden.
                    if(detalleVisibility != null)
                    {
                        PGCampoResultado campoInfoExtra = _ConfiguracionBuscador.CamposResultado.FirstOrDefault(x => x.Campo == _ConfiguracionBuscador.CampoInfoExtra);
                        if (campoInfoExtra != null && campoInfoExtra.Mostrar)
                            detalleVisibility.ChildNodes[0].InnerText = "=IIF(IsNothing(Fields!" + _ConfiguracionBuscador.CampoInfoExtra.Replace(' ', '_') + ".Value),true,false)";
                        else
                            detalleVisibility.ChildNodes[0].InnerText = "true";
                    }

                    // The first cell of the first detail row is kept as a template. Then all cells
                    // are removed, and one copy of the template is added for each visible field.
                    XmlNode nodoColumnas = child.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    XmlNode cloneTextbox = nodoColumnas.ChildNodes[0].CloneNode(true);
                    nodoColumnas.RemoveAll();

                    foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado)
                    {
                        if (campo.Mostrar && !EsCampoOculto(_ListaCamposOcultar, campo))
                        {
                            XmlNode nodoInsertar = cloneTextbox.CloneNode(true);
                            XmlNode aux = nodoInsertar.ChildNodes[0].ChildNodes[0];
                            // Each cell gets a unique textbox name, Col_0, Col_1 and so on, and
                            // the designer default name is set to match.
                            aux.Attributes["Name"].Value = "Col_" + numCol.ToString();
                            foreach (XmlNode nodoDes in aux)
                            {
                                if (nodoDes.Name == "rd:DefaultName")
                                {
                                    nodoDes.InnerText = "Col_" + numCol.ToString();
                                }
                                else if (nodoDes.Name == "Value")
                                {
                                    // Looks up the field's column only to read its type. A field
                                    // with no column falls through to the format checks.
                                    DataColumn column2 = null;
                                    foreach (DataColumn dataColumn in t.Columns)
                                    {
                                        if (dataColumn.ColumnName == campo.Campo)
                                        {
                                            column2 = dataColumn;
                                            break;
                                        }
                                    }

                                    // Boolean columns show an empty cell for Nothing and otherwise
                                    // the localized yes or no text. The boolean check runs before
                                    // Formato, so it wins over any format setting.
                                    if (column2 != null && column2.DataType == typeof(bool))
                                    {
                                        nodoDes.InnerText = "=IIF(IsNothing(Fields!" + campo.Campo.Replace(' ', '_') + ".Value),\"\",IIF(Fields!" + campo.Campo.Replace(' ', '_') + ".Value,\"" + Resources.GestorClase_CampoSiNo_Si + "\",\"" + Resources.GestorClase_CampoSiNo_No + "\"))";
                                    }
                                    else if (campo.Formato == PGCampoResultado.FormatoResultado.Dinero)
                                    {
                                        // Money values get two decimals, a leading digit, no
                                        // parentheses for negatives and grouped digits.
                                        nodoDes.InnerText = "=FormatNumber(Fields!" + campo.Campo.Replace(' ', '_') + ".Value, 2,true, false, true)";
                                    }
                                    else if (campo.Formato == PGCampoResultado.FormatoResultado.Fecha)
                                    {
                                        // Dates are shown in the short date format.
                                        nodoDes.InnerText = "=FormatDateTime(Fields!" + campo.Campo.Replace(' ', '_') + ".Value, DateFormat.ShortDate)";
                                    }
                                    else
                                    {
                                        // Any other field shows its raw value.
                                        nodoDes.InnerText = "=Fields!" + campo.Campo.Replace(' ', '_') + ".Value";
                                    }
                                }
                            }
                            nodoColumnas.AppendChild(nodoInsertar);
                            // numCol is advanced only for fields that got a cell, so the names
                            // stay consecutive.
                            numCol++;
                        }
                    }

                    // Nos cargamos el textbox de información extra
                    nodoColumnas = BuscaNodoPorNombre(child.ChildNodes[0].ChildNodes[1].ChildNodes, "TableCells");
                    // The template may lack this row; when it is there, the first child of its
                    // first cell receives the count of detail cells just built, for example "5"
                    // for five visible columns.
                    if (nodoColumnas != null)
                    {
                        // Actualizamos número de TableCells
                        XmlNode aux = nodoColumnas.ChildNodes[0].ChildNodes[0];
                        aux.InnerText = numCol.ToString();
                        // Accedemos a la expresión del textbox de información extra
                        XmlElement ex = BuscaNodoPorNombre(aux.ParentNode.ChildNodes[1].ChildNodes[0].ChildNodes, "Value");
                        // The extra-info textbox shows the field's value, or "" when it is
                        // Nothing. Without a configured extra-info field its expression is left
                        // empty.
                        if (ex != null)
                        {
                            if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoInfoExtra))
                                ex.InnerText = "=IIF(IsNothing(Fields!" + _ConfiguracionBuscador.CampoInfoExtra.Replace(' ', '_') + ".Value),  \"\", Fields!" + _ConfiguracionBuscador.CampoInfoExtra.Replace(' ', '_') + ".Value)";
                            else
                                ex.InnerText = "";
                        }
                    }
                }
                else if (child.Name == "Header") //Campo cabecera: Nombre columan
                {
                    // The header row is rebuilt from its first cell the same way. Each cell shows
                    // the field's Titulo and is named Header_n.
                    int numCol = 0;
                    XmlNode nodoColumnas = child.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    XmlNode cloneTextbox = nodoColumnas.ChildNodes[0].CloneNode(true);
                    nodoColumnas.RemoveAll();

                    // Same field order and filter as the detail row, so each title sits above its
                    // own column.
                    foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (!EsCampoOculto(_ListaCamposOcultar, campo))
                        {
                            XmlNode nodoInsertar = cloneTextbox.CloneNode(true);
                            XmlNode aux = nodoInsertar.ChildNodes[0].ChildNodes[0];
                            aux.Attributes["Name"].Value = "Header_" + numCol.ToString();
                            foreach (XmlNode nodoDes in aux)
                            {
                                if (nodoDes.Name == "rd:DefaultName")
                                {
                                    nodoDes.InnerText = "Header_" + numCol.ToString();
                                }
                                else if (nodoDes.Name == "Value")
                                {
                                    nodoDes.InnerText = campo.Titulo;
                                }
                                else if (nodoDes.Name == "UserSort")
                                {
                                    // The template's interactive sort settings are replaced by a
                                    // single SortExpression on the field, so clicking a header
                                    // sorts by that column.
                                    nodoDes.RemoveAll();
                                    XmlElement consSortExpression = doc.CreateElement("SortExpression", reportNS);
                                    consSortExpression.InnerText = "=Fields!" + campo.Campo.Replace(' ', '_') + ".Value";
                                    nodoDes.AppendChild(consSortExpression);
                                }
                            }
                            nodoColumnas.AppendChild(nodoInsertar);
                            numCol++;
                        }
                    }
                }
                else if (child.Name == "Footer")
                {
                    // The footer row gets one cell per column, named Footer_n and with an empty
                    // value.
                    int numCol = 0;
                    XmlNode nodoColumnas = child.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                    XmlNode cloneTextbox = nodoColumnas.ChildNodes[0].CloneNode(true);
                    nodoColumnas.RemoveAll();

                    foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (!EsCampoOculto(_ListaCamposOcultar, campo))
                        {
                            XmlNode nodoInsertar = cloneTextbox.CloneNode(true);
                            XmlNode aux = nodoInsertar.ChildNodes[0].ChildNodes[0];
                            aux.Attributes["Name"].Value = "Footer_" + numCol.ToString();
                            foreach (XmlNode nodoDes in aux)
                            {
                                if (nodoDes.Name == "rd:DefaultName")
                                {
                                    nodoDes.InnerText = "Footer_" + numCol.ToString();
                                }
                                else if (nodoDes.Name == "Value")
                                {
                                    nodoDes.InnerText = "";
                                }
                            }
                            nodoColumnas.AppendChild(nodoInsertar);
                            numCol++;
                        }
                    }
                }
                else if (child.Name == "TableColumns") // width de cada columna
                {
                    // Widths are rebuilt to match the number of visible, non-hidden fields.
                    int numColumnas = _ConfiguracionBuscador.CamposResultado.
                        Where(x => x.Mostrar).Where(x => !EsCampoOculto(_ListaCamposOcultar, x)).Count();

                    // Each column's length starts as a character count, which is turned into a
                    // share of the report width below.
                    double[] longitudes = new double[numColumnas];
                    double longitudTotal = 0;

                    // Ajustamos tamaño de las columnas
                    foreach (DataRow row in t.Rows)
                    {
                        // i indexes the filtered fields of one row and restarts for each row.
                        int i = 0;
                        foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                        {
                            if (EsCampoOculto(_ListaCamposOcultar, campo))
                                continue;

                            // A positive Longitud fixes the length. Otherwise the length is the
                            // largest of the title length and the text lengths of the field's
                            // values in any row. With no rows the loop never runs, and every
                            // column falls to the minimum of 8.
                            if (campo.Longitud > 0)
                            {
                                longitudes[i] = campo.Longitud;
                            }                           
                            else
                            {
                                longitudes[i] = Math.Max(longitudes[i], Math.Max(campo.Titulo.Length, row[campo.Campo].ToString().Length));
                            }
                            i++;
                        }
                    }

                    for (int i = 0; i < numColumnas; i++)
                    {
                        // No column counts for less than 8 characters.
                        if (longitudes[i] < 8)
                            longitudes[i] = 8;

                        longitudTotal += longitudes[i];
                    }

                    // Eliminamos todas las TableColumn
                    child.RemoveAll();
                    int indice = 0;

                    foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (EsCampoOculto(_ListaCamposOcultar, campo))
                            continue;

                        XmlElement myTableColumnElement = doc.CreateElement("TableColumn", reportNS);
                        XmlElement myWidthElement = doc.CreateElement("Width", reportNS);
                        // The column's share of the total length is applied to the report width
                        // less 0.08cm per column. For width 18 and lengths 8, 12 and 20, the total
                        // is 40 and the space is 17.76, so the first column gets 3.552cm.
                        double longitud = (longitudes[indice] / longitudTotal) * (width - 0.08 * numColumnas);
                        // The width is written with "." whatever the culture, so "3,552cm" becomes
                        // "3.552cm".
                        myWidthElement.InnerText = (longitud.ToString() + "cm").Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                        myTableColumnElement.AppendChild(myWidthElement);
                        child.AppendChild(myTableColumnElement);
                        indice++;
                    }
                }
                else if (child.Name == "TableGroups")
                {
                    // The first group shows a label and row count per group. The second group
                    // repeats the column titles and carries the footer totals. Both get the same
                    // group expression.
                    int numGrupo = 0;

                    // <Group Name="Details">
                    //      <GroupExpressions>
                    //          <GroupExpression>=Fields!Almacen.Value</GroupExpression>
                    //      </GroupExpressions>
                    //</Group>
                    XmlNode nodoGrupo1 = BuscaNodoPorNombre(child.ChildNodes[numGrupo].ChildNodes, "Grouping").ChildNodes[0].ChildNodes[0];
                    // An empty expression is written when no grouping field is configured.
                    nodoGrupo1.InnerText = fieldGrupo;

                    //<PageBreakAtEnd>true</PageBreakAtEnd>
                    if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && _ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet && BuscaNodoPorNombre(BuscaNodoPorNombre(child.ChildNodes[0].ChildNodes, "Grouping").ChildNodes, "PageBreakAtEnd") is XmlNode saltoPagina)
                        saltoPagina.InnerText = "false"; // insertamos. No podemosa controlar el sheet

                    //<Header>
                    //    <TableRows>
                    //        <TableRow>
                    //            <Visibility>
                    //                <Hidden>=Code.Visible( Fields!Almacen.Value)</Hidden>
                    //</Visibility>
                    XmlElement nodoHeader = BuscaNodoPorNombre(child.ChildNodes[numGrupo].ChildNodes, "Header");
                    // A template without a header in the first group skips the label and count
                    // cells.
                    if (nodoHeader != null)
                    {
                        // With separate sheets, the group header row's Hidden value becomes
                        // "false". In every other case the template's value stays.
                        nodoGrupo1 = BuscaNodoPorNombre(nodoHeader.ChildNodes[0].ChildNodes[0].ChildNodes, "Visibility");
                        if (nodoGrupo1 != null && !string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && !_ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet)
                            nodoGrupo1.ChildNodes[0].InnerText = "false";
                        //    <TableCells>
                        //        <TableCell>
                        //            <ReportItems>
                        //                <Textbox Name="CKAgrupacion">
                        //                    <rd:DefaultName>CKAgrupacion</rd:DefaultName>
                        //                    <Value>=Fields!Centro.Value</Value>
                        XmlNode nodoTableCells = BuscaNodoPorNombre(nodoHeader.ChildNodes[0].ChildNodes[0].ChildNodes, "TableCells");
                        // The first cell holds the group label.
                        XmlNode nodoHG1 = nodoTableCells.ChildNodes[0];
                        // These fields count for the label cell: visible and not hidden, without
                        // the grouping column when sheets are separate and without the extra-info
                        // field.
                        List<PGCampoResultado> camposHeader = _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar).Where(x => !EsCampoOculto(_ListaCamposOcultar, x)).ToList();
                        PGCampoResultado campoAgrupacion = _ConfiguracionBuscador.CamposResultado.FirstOrDefault(x => x.Campo == _ConfiguracionBuscador.CampoGrupo);
                        if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo) && !_ConfiguracionBuscador.ResultadosAgrupadosEnMismoSheet)
                            camposHeader.RemoveAll(x => x.Campo == _ConfiguracionBuscador.CampoGrupo);

                        if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoInfoExtra))
                            camposHeader.RemoveAll(x => x.Campo == _ConfiguracionBuscador.CampoInfoExtra);

                        // The first child of the label cell receives that count minus one; six
                        // such fields give "5".
                        XmlNode nodoHG1Num = nodoHG1.ChildNodes[0];

                        // Agrupación
                        nodoHG1Num.InnerText = (camposHeader.Count() - 1).ToString();
                        XmlNode nodoHG1Def = nodoHG1.ChildNodes[1].ChildNodes[0];
                        // The label textbox is renamed Agrupar. Its value is the grouping field's
                        // title followed by the value, as in ="Almacén: "&Fields!Almacen.Value. If
                        // no configured field matches CampoGrupo, its name is used as the title.
                        nodoHG1Def.Attributes["Name"].Value = "Agrupar";
                        foreach (XmlNode value in nodoHG1Def)
                        {
                            if (value.Name == "rd:DefaultName")
                                value.InnerText = "Agrupar";
                            else if (value.Name == "Value")
                            {
                                if (!string.IsNullOrEmpty(_ConfiguracionBuscador.CampoGrupo))
                                {
                                    if (campoAgrupacion != null)
                                        value.InnerText = "=\"" + campoAgrupacion.Titulo + ": \"&Fields!" + _ConfiguracionBuscador.CampoGrupo.Replace(' ', '_') + ".Value";
                                    else
                                        value.InnerText = "=\"" + _ConfiguracionBuscador.CampoGrupo + ": \"&Fields!" + _ConfiguracionBuscador.CampoGrupo.Replace(' ', '_') + ".Value";
                                }
                                else
                                    value.InnerText = "";
                            }
                        }

                        // Número de resultados
                        foreach (XmlNode value in nodoTableCells.ChildNodes[1].ChildNodes[0].ChildNodes[0])
                        {
                            // The second cell shows the number of rows in the current group.
                            if (value.Name == "Value")
                                value.InnerText = "=\"Resultados:\"&CountRows()";
                        }
                    }

                    //<Footer>
                    //    <TableRows>
                    //        <TableRow>
                    //            <Visibility>
                    //                <Hidden>=Code.Visible( Fields!CampoGrupo.Value)</Hidden>
                    //            </Visibility>
                    numGrupo++;

                    // The second group gets the same expression, so it breaks on the same values
                    // as the first.
                    XmlNode nodoG2 = BuscaNodoPorNombre(child.ChildNodes[numGrupo].ChildNodes, "Grouping").ChildNodes[0].ChildNodes[0];
                    nodoG2.InnerText = fieldGrupo;
                    XmlElement nodoHeader2 = BuscaNodoPorNombre(child.ChildNodes[numGrupo].ChildNodes, "Header");
                    XmlElement nodoFooter2 = BuscaNodoPorNombre(child.ChildNodes[numGrupo].ChildNodes, "Footer");

                    //    <TableCells>
                    //        <TableCell>
                    //            <ReportItems>
                    //                <Textbox Name="FS1">
                    //                    <rd:DefaultName>FS1</rd:DefaultName>
                    //                    <Value />
                    XmlNode nodoTableCells2 = BuscaNodoPorNombre(nodoHeader2.ChildNodes[0].ChildNodes[0].ChildNodes, "TableCells");
                    // The header cell of the second group is kept as a template, and the row is
                    // emptied.
                    XmlNode nodoHG2 = nodoTableCells2.ChildNodes[0].CloneNode(true);
                    nodoTableCells2.RemoveAll();

                    XmlNode nodoTableCells2b = BuscaNodoPorNombre(nodoFooter2.ChildNodes[0].ChildNodes[0].ChildNodes, "TableCells");

                    int i = 0;
                    // The footer cell of the second group is kept as a template for the totals
                    // row.
                    XmlNode nodoTotales = nodoTableCells2b.ChildNodes[0].CloneNode(true);
                    nodoTableCells2b.RemoveAll();

                    // Tells whether the "Total" text still has to go into a column without a count
                    // or sum.
                    bool ponerEtiquetaTotal = true;

                    // If no field has a footer action, no Total text is written and the footer's
                    // visibility keeps its template value. Otherwise the footer row is made
                    // visible.
                    if (!_ConfiguracionBuscador.CamposResultado.Any(x => x.Accion != PGCampoResultado.AccionFooter.Nada))
                    {
                        ponerEtiquetaTotal = false;
                    }
                    else
                    {
                        XmlNode nodoVisibilityFooter = BuscaNodoPorNombre(nodoFooter2.ChildNodes[0].ChildNodes[0].ChildNodes, "Visibility");
                        if (nodoVisibilityFooter != null)
                            nodoVisibilityFooter.ChildNodes[0].InnerText = "false";
                    }

                    // One header cell and one footer cell are added per visible, non-hidden field,
                    // in the same order as the detail row.
                    foreach (PGCampoResultado campo in _ConfiguracionBuscador.CamposResultado.Where(x => x.Mostrar))
                    {
                        if (EsCampoOculto(_ListaCamposOcultar, campo))
                            continue;

                        // Field reference without "=", reused inside the sort and aggregate
                        // expressions.
                        string value = "Fields!" + campo.Campo.Replace(' ', '_') + ".Value";

                        XmlNode nodoInsertar = nodoHG2.CloneNode(true);
                        XmlNode aux = nodoInsertar.ChildNodes[0].ChildNodes[0];
                        // Header cells are named HeaderGroup_i, show the title and sort on the
                        // field like the table header.
                        aux.Attributes["Name"].Value = "HeaderGroup_" + i.ToString();
                        foreach (XmlNode nodoDes in aux)
                        {
                            if (nodoDes.Name == "rd:DefaultName")
                            {
                                nodoDes.InnerText = "HeaderGroup_" + i.ToString();
                            }
                            else if (nodoDes.Name == "Value")
                            {
                                nodoDes.InnerText = campo.Titulo;
                            }
                            else if (nodoDes.Name == "UserSort")
                            {
                                nodoDes.RemoveAll();
                                XmlElement consSortExpression = doc.CreateElement("SortExpression", reportNS);
                                consSortExpression.InnerText = "=" + value;
                                nodoDes.AppendChild(consSortExpression);
                            }
                        }
                        // The header cell is added before the footer cell for the same field is
                        // built.
                        nodoTableCells2.AppendChild(nodoInsertar);

                        /// Footer:
                        nodoInsertar = nodoTotales.CloneNode(true);
                        XmlNode aux3 = nodoInsertar.ChildNodes[0].ChildNodes[0];
                           
                        // Footer cells are named FooterGroup_i with the same i, so header and
                        // footer stay paired.
                        aux3.Attributes["Name"].Value = "FooterGroup_" + i.ToString();

                        foreach (XmlNode nodoDes in aux3)
                        {
                            if (nodoDes.Name == "rd:DefaultName")
                            {
                                nodoDes.InnerText = "FooterGroup_" + i.ToString();
                            }
                            else if (nodoDes.Name == "Value")
                            {
                                // SumarHorasMinutos is stored back on the configuration as Sumar
                                // with the HoraYMinutos format. Later calls with the same object
                                // therefore see the rewritten values.
                                if (campo.Accion == PGCampoResultado.AccionFooter.SumarHorasMinutos)
                                {
                                    campo.Accion = PGCampoResultado.AccionFooter.Sumar;
                                    campo.Formato = PGCampoResultado.FormatoResultado.HoraYMinutos;
                                }

                                if (campo.Accion == PGCampoResultado.AccionFooter.Contar)
                                {
                                    // Counts the field's values in the group.
                                    nodoDes.InnerText = "=Count(" + value + ")";
                                }
                                else if (campo.Accion == PGCampoResultado.AccionFooter.Sumar)
                                {
                                    string accion = "";

                                    switch (campo.Formato)
                                    {
                                        case PGCampoResultado.FormatoResultado.HoraYMinutos:
                                            // The time and number sums call functions from the
                                            // template's code block and pass the column index i as
                                            // their last argument.
                                            accion = "=Code.IntAHorasMinutos(Sum(Code.DaMinutos(" + value + ")), " + i.ToString() + ")";
                                            break;
                                        case PGCampoResultado.FormatoResultado.MinutosYSegundos:
                                            accion = "=Code.IntAMinutosSegundos(Sum(Code.DaSegundos(" + value + ")), " + i.ToString() + ")";
                                            break;
                                        case PGCampoResultado.FormatoResultado.Dinero:
                                            // Money sums convert each value with CDec, then format
                                            // the sum with two decimals and grouped digits.
                                            accion = "=Code.AddDecimal(FormatNumber(Sum(CDec(" + value + ")), 2,true,false,true), " + i.ToString() + ")";
                                            break;
                                        case PGCampoResultado.FormatoResultado.Nada:
                                            // A sum with no format converts values with CInt and
                                            // adds them as integers.
                                            accion = "=Code.AddInteger(Sum(CInt(" + value + ")), " + i.ToString() + ")";
                                            break;
                                        default:
                                            // Sumar with any other format leaves the cell empty.
                                            accion = "";
                                            break;
                                    }

                                    nodoDes.InnerText = accion;
                                }
                                else
                                {
                                    // Only the first column with no count or sum shows "Total".
                                    // For fields A with no action and B with Sumar, A shows Total
                                    // and B shows the sum. Every later column with no aggregate
                                    // stays empty.
                                    if (ponerEtiquetaTotal)
                                    {
                                        nodoDes.InnerText = "=\"Total\"";
                                        ponerEtiquetaTotal = false;
                                    }
                                    else
                                        nodoDes.InnerText = "";
                                }
                            }
                        }
                        // The footer cell goes into the second group's footer row.
                        nodoTableCells2b.AppendChild(nodoInsertar);

                        // i advances once per field that got cells, so header and footer indexes
                        // stay equal.
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first node in the list whose qualified name equals nombre, or null if none
        /// does. Prefixed names such as "rd:DefaultName" have to be passed with their prefix.
        /// </summary>
        private static XmlElement BuscaNodoPorNombre(XmlNodeList lista, string nombre)
        {
            foreach (var nodo in lista)
            {
                if ((nodo as XmlElement).Name == nombre)
                    return nodo as XmlElement;
            }

            return null;
        }

        /// <summary>
        /// Writes one Field per table column into a Fields element of the dataset. For a DateTime
        /// column "Fecha Alta", Name becomes Fecha_Alta, DataField keeps "Fecha Alta" and
        /// rd:TypeName is System.DateTime.
        /// </summary>
        private static void AnadirCampos(DataTable t, XmlNode dataset, XmlDocument doc, string reportNS, string designerNS)
        {
            XmlElement consFields = doc.CreateElement("Fields", reportNS);

            foreach (DataColumn column in t.Columns)
            {
                XmlElement consField = doc.CreateElement("Field", reportNS);
                XmlAttribute consAttr = doc.CreateAttribute("Name");
                // Underscores replace spaces in the field name; every Fields! expression built in
                // this class applies the same replacement.
                consAttr.Value = column.ColumnName.Replace(' ', '_');
                consField.Attributes.Append(consAttr);

                XmlElement consDF = doc.CreateElement("DataField", reportNS);
                consDF.InnerText = column.ColumnName;
                consField.AppendChild(consDF);

                XmlElement consTypeName = doc.CreateElement("rd:TypeName", designerNS);
                consTypeName.InnerText = column.DataType.ToString();
                consField.AppendChild(consTypeName);

                consFields.AppendChild(consField);
            }

            // The Fields element is appended to the dataset before the Query element is added.
            dataset.AppendChild(consFields);
        }

        /// <summary>
        /// Compares by Campo, not by reference, so a different object with the same field name also
        /// counts as hidden.
        /// </summary>
        private static bool EsCampoOculto(List<PGCampoResultado> _ListaCamposOcultar, PGCampoResultado campo)
        {
            return _ListaCamposOcultar.Select(x => x.Campo).Contains(campo.Campo);
        }

        /// <summary>
        /// Adds the field to the caller's list unless an entry with the same Campo is already
        /// there, so the list never holds duplicate field names.
        /// </summary>
        private static void NuevoCampoAOcultar(List<PGCampoResultado> _ListaCamposOcultar, PGCampoResultado campo)
        {
            if (_ListaCamposOcultar.Select(x => x.Campo).Contains(campo.Campo))
                return;

            _ListaCamposOcultar.Add(campo);
        }
    }
}
