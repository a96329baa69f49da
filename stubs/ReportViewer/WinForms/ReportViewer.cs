// Sustituto de Microsoft ReportViewer (Microsoft.Reporting.WinForms.ReportViewer): un control con la
// barra "toolStrip1" (botón de impresión y desplegable "export"), el título del informe y una
// tabla con las filas enlazadas. Imprime con un PrintDocument y exporta a PDF con LocalReport.Render.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.Comun;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Visor de informes locales.
    /// </summary>
    public class ReportViewer : UserControl
    {
        #region Campos

        // Nombres internos que el proyecto busca por reflexión o con Controls.Find
        private readonly ToolStrip toolStrip1;
        private readonly ToolStripDropDownButton export;
        private readonly ToolStripButton print;
        private readonly Label _LTitulo;
        private readonly DataGridView _Tabla;
        private LocalReport _LocalReport;
        private bool _Procesando;

        #endregion

        #region Constructor

        public ReportViewer()
        {
            toolStrip1 = new ToolStrip { Name = "toolStrip1", Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            print = new ToolStripButton("Imprimir") { Name = "print" };
            print.Click += (s, e) => PrintDialog();
            export = new ToolStripDropDownButton("Exportar") { Name = "export" };
            export.DropDown.Items.Add(new ToolStripMenuItem("PDF", null, Exportar_PDF_Click) { Name = "PDF" });
            toolStrip1.Items.Add(print);
            toolStrip1.Items.Add(export);

            _LTitulo = new Label { Name = "_LTitulo", Dock = DockStyle.Top, Height = 28, Font = new Font(Font.FontFamily, 12f, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
            _Tabla = new DataGridView
            {
                Name = "_Tabla", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, BackgroundColor = Color.White
            };
            Controls.Add(_Tabla);
            Controls.Add(_LTitulo);
            Controls.Add(toolStrip1);
            Reset();
        }

        #endregion

        #region Propiedades

        /// <summary>Informe local que muestra el visor.</summary>
        public LocalReport LocalReport { get { return _LocalReport; } }

        /// <summary>
        /// In this stub the Show... and zoom settings are only stored and change nothing on screen.
        /// The real ReportViewer hides or shows the matching toolbar buttons and scales the
        /// rendered page.
        /// </summary>
        public bool ShowBackButton { get; set; } = true;

        public bool ShowDocumentMapButton { get; set; } = true;

        public bool ShowPageNavigationControls { get; set; } = true;

        public bool ShowStopButton { get; set; } = true;

        public ZoomMode ZoomMode { get; set; } = ZoomMode.Percent;

        public int ZoomPercent { get; set; } = 100;

        /// <summary>Se puede imprimir: hay una definición cargada y no se está presentando.</summary>
        private bool CanPrintNow { get { return !_Procesando && _LocalReport.Definicion != null; } }

        #endregion

        #region Eventos

        public event CancelEventHandler RenderingBegin;

        public event RenderingCompleteEventHandler RenderingComplete;

        public event ExportEventHandler ReportExport;

        public event ReportErrorEventHandler ReportError;

        #endregion

        #region Métodos

        /// <summary>Descarta el informe actual y empieza con uno vacío.</summary>
        public void Reset()
        {
            if (_LocalReport != null) _LocalReport.Actualizado -= LocalReport_Actualizado;
            _LocalReport = new LocalReport();
            _LocalReport.Actualizado += LocalReport_Actualizado;
            Mostrar(new ContenidoInforme());
        }

        /// <summary>
        /// Presenta el informe: RenderingBegin (cancelable), título y filas, RenderingComplete.
        /// </summary>
        public void RefreshReport()
        {
            // RefreshReport runs synchronously here: the content is built on the calling thread,
            // and RenderingComplete fires before the method returns. The real viewer processes the
            // report in the background and returns at once.
            var inicio = new CancelEventArgs();
            RenderingBegin?.Invoke(this, inicio);
            if (inicio.Cancel) return;
            _Procesando = true;
            Exception error = null;
            try
            {
                Mostrar(_LocalReport.Contenido());
            }
            catch (Exception ex)
            {
                error = ex;
                ReportError?.Invoke(this, new ReportErrorEventArgs(ex));
            }
            _Procesando = false;
            RenderingComplete?.Invoke(this, new RenderingCompleteEventArgs(error));
        }

        /// <summary>Muestra el diálogo de impresión e imprime el informe si se acepta.</summary>
        public DialogResult PrintDialog()
        {
            try
            {
                using (PrintDocument documento = CrearDocumentoImpresion())
                using (var dialogo = new System.Windows.Forms.PrintDialog { Document = documento, UseEXDialog = true })
                {
                    DialogResult r = dialogo.ShowDialog(FindForm());
                    if (r == DialogResult.OK) documento.Print();
                    return r;
                }
            }
            catch (Exception ex)
            {
                // Sin impresora instalada (Mono sin CUPS) el error se comunica como los del visor
                var args = new ReportErrorEventArgs(ex);
                ReportError?.Invoke(this, args);
                if (!args.Handled) MessageBox.Show(FindForm(), ex.Message, "ReportViewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DialogResult.Abort;
            }
        }

        /// <summary>
        /// Documento de impresión del informe: título, cabecera y filas, con saltos de página.
        /// </summary>
        internal PrintDocument CrearDocumentoImpresion()
        {
            // The pages show only the title, column headers and text rows, split across pages by
            // height. The real viewer prints the pages rendered from the RDLC layout.
            ContenidoInforme contenido = _LocalReport.Contenido();
            var documento = new PrintDocument { DocumentName = contenido.Titulo };
            int siguiente = 0;
            documento.BeginPrint += (s, e) => siguiente = 0;
            documento.PrintPage += (s, e) =>
            {
                Rectangle area = e.MarginBounds;
                using (var letra = new Font(FontFamily.GenericSansSerif, 9f))
                using (var negrita = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold))
                using (var titulo = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
                {
                    float y = area.Top;
                    e.Graphics.DrawString(contenido.Titulo, titulo, Brushes.Black, area.Left, y);
                    y += titulo.GetHeight(e.Graphics) * 1.5f;
                    int n = Math.Max(1, contenido.Columnas.Count);
                    float ancho = area.Width / (float)n, alto = letra.GetHeight(e.Graphics) * 1.2f;
                    for (int c = 0; c < contenido.Columnas.Count; c++)
                        e.Graphics.DrawString(contenido.Columnas[c], negrita, Brushes.Black, new RectangleF(area.Left + c * ancho, y, ancho, alto));
                    y += alto;
                    while (siguiente < contenido.Filas.Count && y + alto <= area.Bottom)
                    {
                        string[] fila = contenido.Filas[siguiente++];
                        for (int c = 0; c < fila.Length; c++)
                            e.Graphics.DrawString(fila[c], letra, Brushes.Black, new RectangleF(area.Left + c * ancho, y, ancho, alto));
                        y += alto;
                    }
                }
                e.HasMorePages = siguiente < contenido.Filas.Count;
            };
            return documento;
        }

        /// <summary>Rellena el título y la tabla con el contenido.</summary>
        private void Mostrar(ContenidoInforme contenido)
        {
            _LTitulo.Text = contenido.Titulo;
            _Tabla.Rows.Clear();
            _Tabla.Columns.Clear();
            foreach (string columna in contenido.Columnas)
                _Tabla.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = columna, SortMode = DataGridViewColumnSortMode.Automatic });
            foreach (string[] fila in contenido.Filas)
                _Tabla.Rows.Add(fila);
        }

        private void LocalReport_Actualizado(object sender, EventArgs e)
        {
            Mostrar(_LocalReport.Contenido());
        }

        /// <summary>Exportación a PDF desde la barra: ReportExport (cancelable) y fichero elegido.</summary>
        private void Exportar_PDF_Click(object sender, EventArgs e)
        {
            var args = new ReportExportEventArgs(new RenderingExtension("PDF"));
            ReportExport?.Invoke(this, args);
            if (args.Cancel) return;
            using (var dialogo = new SaveFileDialog { Filter = "PDF (*.pdf)|*.pdf", FileName = _LTitulo.Text + ".pdf" })
            {
                if (dialogo.ShowDialog(FindForm()) != DialogResult.OK) return;
                string mime, codificacion, extension;
                string[] flujos;
                Warning[] avisos;
                // Render gives a PDF only of the plain content from ContenidoInforme, with no RDLC
                // layout.
                File.WriteAllBytes(dialogo.FileName, _LocalReport.Render("PDF", null, out mime, out codificacion, out extension, out flujos, out avisos));
            }
        }

        #endregion
    }
}
