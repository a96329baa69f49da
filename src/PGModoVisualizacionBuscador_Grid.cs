/*
 * Displays search results as a read-only grid and reports user actions through the base class
 * events: the base CrearControl builds the grid, ActualizarControl binds a DataTable and applies
 * each configured field's visibility, title and width, and the Leer methods read IDs or rows back.
 * Enter, double-click, right-click and selection changes are turned into OnSeleccionAbierta,
 * OnSeleccionMenu and OnSeleccionModificada. When a voice-note field is configured, its raw column
 * is hidden and an image column named COLUMNA_AUDIO is inserted next to it; clicking a cell in
 * that column plays the note. Most members check that Control is a KryptonDataGridView, so
 * CrearControl must run before them.
 */
using BD;
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Clases.Areas.NotasDeVoz;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelveBex {
    [Serializable]
    public class PGModoVisualizacionBuscador_Grid : PGModoVisualizacionBuscador {
        /// <summary>
        /// Replaced with the configuration passed to each call of ActualizarControl.
        /// </summary>
        private PGConfigBuscador _ConfiguracionBuscador = null;

        /// <summary>
        /// Name given to the inserted image column. ActualizarControl finds it by this name to
        /// remove it before rebinding, and Grid_CellClick uses it to detect a click on the play
        /// icon.
        /// </summary>
        private const string COLUMNA_AUDIO = "ColumnaAudio";

        /// <summary>
        /// The same instance the base class keeps in Control after CrearControl.
        /// </summary>
        KryptonDataGridView _Grid = null;

        public PGModoVisualizacionBuscador_Grid() : base() {

        }

        protected override Control CrearControlInterno(PGConfigBuscador config) {
            _Grid = new KryptonDataGridView();
            _Grid.AllowUserToAddRows = false;
            _Grid.AllowUserToDeleteRows = false;
            _Grid.AllowUserToOrderColumns = true;
            _Grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            _Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _Grid.Dock = DockStyle.Fill;
            _Grid.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            _Grid.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            _Grid.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            _Grid.HideOuterBorders = true;
            _Grid.Location = new System.Drawing.Point(0, 0);
            _Grid.Name = "_GridResultados";
            _Grid.ReadOnly = true;
            _Grid.RowHeadersVisible = false;
            _Grid.RowTemplate.Height = 18;
            _Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _Grid.Size = new System.Drawing.Size(498, 509);
            _Grid.StateCommon.Background.Color1 = Color.White;
            _Grid.StateCommon.Background.Color2 = Color.White;
            _Grid.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            _Grid.StateCommon.DataCell.Border.DrawBorders = PaletteDrawBorders.TopBottom;
            _Grid.StateCommon.DataCell.Content.Padding = new System.Windows.Forms.Padding(-5, -5, -5, -5);
            _Grid.TabIndex = 0;
            // MultiSelect is read once here, so a later change to config.PermitirSeleccionMultiple
            // does not reach an existing grid.
            _Grid.MultiSelect = config.PermitirSeleccionMultiple;

            _Grid.CellClick += Grid_CellClick;
            _Grid.CellDoubleClick += Grid_CellDoubleClick;
            _Grid.SelectionChanged += Grid_SelectionChanged;
            _Grid.CellMouseDown += grid_CellMouseDown;
            _Grid.MouseDown += grid_MouseDown;
            _Grid.KeyPress += grid_KeyPress;
            _Grid.KeyDown += grid_KeyDown;
            _Grid.RowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            _Grid.SizeChanged += grid_SizeChanged;
            _Grid.ColumnAdded += grid_ColumnAdded;

            return _Grid;
        }

        private void grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e) {
            // Image columns get a null NullValue, so empty cells show nothing instead of the
            // default empty-image glyph.
            if (e.Column.ValueType == typeof(byte[]) || e.Column is DataGridViewImageColumn) {
                DataGridViewImageCell cell = ((e.Column as DataGridViewImageColumn).CellTemplate as DataGridViewImageCell);
                cell.Style.NullValue = null;
                cell.Style.Padding = new Padding(2, 2, 2, 2);
            }
        }

        private void grid_SizeChanged(object sender, EventArgs e) {
        }


        private void grid_KeyDown(object sender, KeyEventArgs e) {
            KryptonDataGridView grid = sender as KryptonDataGridView;
            Keys tecla = e.KeyCode;

            // Marking Return as handled stops the grid from moving to the next row, so the row
            // that is opened stays the selected one.
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
                if (grid.SelectedRows.Count > 0) {
                    OnSeleccionAbierta(); 
                }
            }
        }

        private void grid_KeyPress(object sender, KeyPressEventArgs e) { }


        private void grid_MouseDown(object sender, MouseEventArgs e) {
           
        }
        private void grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {

            // Header cells report index -1, so clicks on headers are ignored here and in the other
            // cell handlers.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            // A right-click on an unselected row replaces the selection with that row, while a
            // right-click inside the current selection keeps it, so the context menu always acts
            // on what the user sees selected.
            if (e.Button == MouseButtons.Right) {
                if (!_Grid.Rows[e.RowIndex].Selected) {
                    foreach (DataGridViewRow fila in _Grid.SelectedRows) {
                        fila.Selected = false;
                    }
                    _Grid.Rows[e.RowIndex].Selected = true;
                }

                OnSeleccionMenu();
            }



        }

        private void Grid_SelectionChanged(object sender, EventArgs e) {
            // Also fires for programmatic changes, such as rebinding the DataSource or calling
            // SeleccionarDataRows.
            OnSeleccionModificada();
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {

            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            OnSeleccionAbierta();
        }

        private void Grid_CellClick(object sender, DataGridViewCellEventArgs e) {
            DataGridView gridBusqueda = sender as DataGridView;

            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            // The Tag is set by ActualizarIconoColumnaAudio only for rows with a non-empty audio
            // value. It is unboxed with an int cast, so the hidden source column must hold int
            // values.
            if (gridBusqueda.Columns[e.ColumnIndex].Name == COLUMNA_AUDIO) {
                if (gridBusqueda.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag != null) {
                    // Each click opens its own data context, which is disposed once the playback
                    // call returns.
                    using (BDDataContext Context = new BDDataContext()) {
                        NotaDeVoz.ReproducirNotaDeVoz(Context, (int)(gridBusqueda.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag));
                    }
                }
            }
        }

        /// <summary>
        /// Sustituye una columna DataGrid por otra de contenido Imagen
        /// </summary>
        /// <param name="columna">Columna a sustituir</param>
        private void SustituirColumnaWavPorImagen(DataGridViewColumn columna) {
            DataGridViewImageColumn nuevaColumna = new DataGridViewImageColumn();

            nuevaColumna.AutoSizeMode = columna.AutoSizeMode;
            nuevaColumna.DataPropertyName = columna.DataPropertyName;
            nuevaColumna.Name = columna.Name;
        }

        /// <summary>
        /// The order matters: bind the data, drop the previous image column, style the configured
        /// columns, then insert the new image column and make one column fill the remaining width.
        /// </summary>
        public override void ActualizarControl(DataTable tabla, PGConfigBuscador config) {
            bool existeColumnaRellenada = false;
            _ConfiguracionBuscador = config;
            int? indiceColumnaAudio = null;
            bool existeColumnaElectronica = false;

            if (Control is KryptonDataGridView) {
                KryptonDataGridView grid = Control as KryptonDataGridView;

                grid.DataSource = tabla;

                //Si viene de una búsqueda anterior, eliminamos la columna de audio
                int? indiceColumnaElectronica = null;
                // A manually inserted column survives a DataSource change. If it were kept, the
                // grid column indexes would no longer match the table column indexes used below.
                foreach (DataGridViewColumn columna in grid.Columns) {
                    if (columna.Name == COLUMNA_AUDIO) {
                        indiceColumnaElectronica = columna.Index;
                        break;
                    }
                }

                if (indiceColumnaElectronica != null) {
                    grid.Columns.RemoveAt(indiceColumnaElectronica.Value);
                };

                // The DataTable column index is used as the grid column index. This holds because
                // only generated columns remain once the audio column is removed.
                for (int i = 0; i < config.CamposResultado.Count; i++) {
                    PGCampoResultado campoConfigurado = config.CamposResultado[i];

                    int indice = tabla.Columns.IndexOf(campoConfigurado.Campo);

                    if (indice >= 0) {
                        DataGridViewColumn columna = grid.Columns[indice];

                        columna.Visible = campoConfigurado.Mostrar;
                        columna.HeaderText = campoConfigurado.Titulo;

                        // A fixed length is scaled by ten pixels, so Longitud 12 gives a 120-pixel
                        // column. Fill is applied only when no length is set.
                        if (campoConfigurado.Longitud != 0) {
                            columna.Width = campoConfigurado.Longitud * 10;
                        } else {
                            if (campoConfigurado.FillEnDGV) {
                                columna.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                                existeColumnaRellenada = true;
                            }
                        }

                        //si la columna es de audio, la ocultamos y añadimos una de tipo imagen
                        //La mostramos como icono, y se reproduce el audio si se pulsa en ella
                        if (!string.IsNullOrEmpty(config.CampoAudio) && columna.Name == config.CampoAudio && campoConfigurado.Mostrar) {
                            // The raw column is hidden, and its index is remembered so the icon
                            // column can take its place.
                            columna.Tag = COLUMNA_AUDIO;
                            columna.Visible = false;

                            indiceColumnaAudio = columna.Index;
                        }

                        // Because the old image column was removed, this is true only when a data
                        // field itself is named like COLUMNA_AUDIO, and then no icon column is
                        // added.
                        if (columna.Name == COLUMNA_AUDIO) {
                            existeColumnaElectronica = true;
                        }

                    }
                }

                if (!existeColumnaElectronica) {
                    if (indiceColumnaAudio != null) {
                        DataGridViewImageColumn columnaElectronica = new DataGridViewImageColumn();
                        columnaElectronica.Name = COLUMNA_AUDIO;
                        columnaElectronica.HeaderText = "Audio";
                        columnaElectronica.Width = 60;
                        columnaElectronica.DefaultCellStyle.NullValue = null;
                        // Inserting at the raw column's index pushes the raw column one place
                        // right. For example, if audio was at 3, the icon goes to 3 and the raw
                        // data moves to 4, hence the +1 below.
                        grid.Columns.Insert(indiceColumnaAudio.Value, columnaElectronica);

                        ActualizarIconoColumnaAudio(grid, indiceColumnaAudio.Value + 1);
                    }
                }

                // If no configured column fills, the last visible column fills the leftover width,
                // with at least 300 pixels.
                if (!existeColumnaRellenada) {
                    DataGridViewColumn ultimaColumnaVisible = grid.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                    if (ultimaColumnaVisible != null) {
                        ultimaColumnaVisible.MinimumWidth = 300;
                        ultimaColumnaVisible.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        ultimaColumnaVisible.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    }
                }
            }
        }

        /// <summary>
        /// Rows with audio get a 30×30 play icon and carry the source value in the Tag. The other
        /// rows get a 1×1 bitmap and no Tag, so clicking them does nothing.
        /// </summary>
        private void ActualizarIconoColumnaAudio(DataGridView grid, int indiceColumnaAudio) {
            foreach (DataGridViewRow fila in grid.Rows) {
                if (!string.IsNullOrEmpty(fila.Cells[indiceColumnaAudio].Value.ToString())) {
                    (fila.Cells[COLUMNA_AUDIO] as DataGridViewImageCell).Value = PGUtilidades.GenerarBitmapDeImagen(Resources.Button_Play, new Size(30, 30));
                    fila.Cells[COLUMNA_AUDIO].Tag = fila.Cells[indiceColumnaAudio].Value;
                } else {
                    (fila.Cells[COLUMNA_AUDIO] as DataGridViewImageCell).Value = PGUtilidades.GenerarBitmapDeImagen(Resources.Button_Play, new Size(1,1));
                }
            }
        }

        /// <summary>
        /// IDs are parsed from the text of the CampoID cell, in SelectedRows order. A value that is
        /// not an integer makes int.Parse throw.
        /// </summary>
        public override List<int> LeerSeleccion(PGConfigBuscador config) {

            List<int> idsSeleccionados = new List<int>();

            if (Control is KryptonDataGridView) {

                foreach (DataGridViewRow fila in (Control as KryptonDataGridView).SelectedRows) {
                    idsSeleccionados.Add(int.Parse(fila.Cells[config.CampoID].Value.ToString()));
                }
            }

            return idsSeleccionados;
        }

        /// <summary>
        /// Returns every row of the bound DataTable in table order, not in the grid's sort order.
        /// </summary>
        public override List<DataRow> LeerResultadosBusqueda() {

            List<DataRow> resultadosBusqueda = new List<DataRow>();

            if (Control is KryptonDataGridView) {

                DataTable tabla = ((Control as KryptonDataGridView).DataSource as DataTable);
                foreach (DataRow fila in tabla.Rows) {
                    resultadosBusqueda.Add(fila);
                }
            }

            return resultadosBusqueda;
        }

        /// <summary>
        /// Unlike LeerResultadosBusqueda, this walks the grid rows, so the IDs follow the current
        /// display order.
        /// </summary>
        public override List<int> LeerIDResultadoBusqueda(PGConfigBuscador config) {

            List<int> resultadosBusqueda = new List<int>();

            if (Control is KryptonDataGridView) {

                foreach (DataGridViewRow fila in (Control as KryptonDataGridView).Rows) {
                    resultadosBusqueda.Add(int.Parse(fila.Cells[config.CampoID].Value.ToString()));
                }
            }

            return resultadosBusqueda;
        }

        public override string Nombre {
            get {
                return Properties.Resources.PGBuscador_NombreModoTabla;
            }
        }

        public override bool PermiteAbrir {
            get { return true; }
        }

        public override bool PermiteImprimir {
            get { return false; }
        }

        /// <summary>
        /// Grid mode never acts as a report: the getter is fixed to false and the setter ignores
        /// the value.
        /// </summary>
        public override bool ModoInforme { get { return false; } set { } }

        public override void Imprimir() { }

        public override Image Imagen {
            get { return Resources.TablaResultados; }
        }

        /// <summary>
        /// The underlying DataRow is reached through each row's DataRowView, so the result does not
        /// depend on grid sorting.
        /// </summary>
        public override List<DataRow> LeerDataRowsSeleccionados(DataTable tabla) {

            List<DataRow> dataRows = new List<DataRow>();

            if (Control is KryptonDataGridView) {

                foreach (DataGridViewRow fila in (Control as KryptonDataGridView).SelectedRows) {
                    if (fila.DataBoundItem is DataRowView) {
                        dataRows.Add((fila.DataBoundItem as DataRowView).Row);
                    }
                }
            }

            return dataRows;
        }

        public override string Descripcion {
            get { return Properties.Resources.PGBuscador_DescripcionModoTabla; }
        }

        /// <summary>
        /// Each grid row ends up selected exactly when its DataRow is in the list, so an empty list
        /// clears the selection. Matching relies on DataRow equality, which is reference identity,
        /// so rows must come from the bound table.
        /// </summary>
        public override void SeleccionarDataRows(List<DataRow> rows) {

            foreach (DataGridViewRow fila in (Control as KryptonDataGridView).Rows) {
                if (fila.DataBoundItem is DataRowView) {

                    if (rows.Contains((fila.DataBoundItem as DataRowView).Row)) {
                        fila.Selected = true;
                    } else {
                        fila.Selected = false;
                    }

                }
            }

        }
    }
}
