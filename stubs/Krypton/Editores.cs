// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Toolkit): etiquetas, cajas de texto,
// listas, casillas, fechas y rejilla, cada uno sobre el control WinForms del mismo nombre.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Etiquetas
    /// <summary>Texto, texto extra e imagen de una etiqueta o casilla; el texto es el del control dueño.</summary>
    public class LabelValues
    {
        readonly Label _Etiqueta;
        readonly Control _Dueno;
        internal LabelValues(Control dueno) { _Dueno = dueno; _Etiqueta = dueno as Label; }
        public string Text { get => _Dueno.Text; set => _Dueno.Text = value; }
        public string ExtraText { get; set; } = "";
        public Image Image
        {
            get => _Etiqueta?.Image ?? (_Dueno as ButtonBase)?.Image;
            set { if (_Etiqueta != null) _Etiqueta.Image = value; else if (_Dueno is ButtonBase b) b.Image = value; }
        }
    }

    /// <summary>Etiqueta Krypton sobre Label.</summary>
    public class KryptonLabel : Label
    {
        public KryptonLabel() { Values = new LabelValues(this); AutoSize = true; ImageAlign = ContentAlignment.MiddleLeft; TextAlign = ContentAlignment.MiddleLeft; }
        public LabelValues Values { get; }
        LabelStyle _Estilo;
        /// <summary>Estilo de la etiqueta; los estilos en negrita ponen la fuente en negrita.</summary>
        public LabelStyle LabelStyle
        {
            get => _Estilo;
            set { _Estilo = value; if (value == LabelStyle.BoldControl || value == LabelStyle.BoldPanel) Font = new Font(Font, FontStyle.Bold); }
        }
        public VisualOrientation Orientation { get; set; } = VisualOrientation.Top;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteContent StateCommon { get; } = new PaletteContent();
        public PaletteContent StateNormal { get; } = new PaletteContent();
        public PaletteContent StateDisabled { get; } = new PaletteContent();
    }

    /// <summary>Etiqueta que parte su texto en líneas, sobre Label.</summary>
    public class KryptonWrapLabel : Label
    {
        public KryptonWrapLabel() { AutoSize = true; }
        public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalPanel;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
    }
    #endregion

    #region Cajas de texto y listas
    /// <summary>Caja de texto Krypton sobre TextBox.</summary>
    public class KryptonTextBox : TextBox
    {
        public TextBox TextBox => this;
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple StateNormal { get; } = new PaletteTriple();
        public PaletteTriple StateDisabled { get; } = new PaletteTriple();
        public PaletteTriple StateActive { get; } = new PaletteTriple();
    }

    /// <summary>Estilo de un control de entrada.</summary>
    public enum InputControlStyle { Standalone, Ribbon, Custom1 }

    /// <summary>Caja de texto enriquecido Krypton sobre RichTextBox.</summary>
    public class KryptonRichTextBox : RichTextBox
    {
        public RichTextBox RichTextBox => this;
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
    }

    /// <summary>Lista desplegable Krypton sobre ComboBox.</summary>
    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public ComboBox ComboBox => this;
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Con origen de datos, el ComboBox de Mono vuelve a la posición 0 del origen al poner -1
        /// desde otro elemento; se repite para quedar sin selección, como el de Krypton.
        /// </summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { base.SelectedIndex = value; if (value == -1 && base.SelectedIndex != -1) base.SelectedIndex = -1; }
        }
    }

    /// <summary>Lista Krypton sobre ListBox.</summary>
    public class KryptonListBox : ListBox
    {
        public ListBox ListBox => this;
        /// <summary>
        /// En Krypton la lista interior (ListBox) cubre el control y recibe el doble clic: el
        /// DoubleClick del control exterior no llega por los clics sobre los elementos.
        /// </summary>
        public new event EventHandler DoubleClick { add { } remove { } }
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
    }
    #endregion

    #region Casillas y fechas
    /// <summary>Casilla Krypton sobre CheckBox.</summary>
    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox() { Values = new LabelValues(this); AutoSize = true; }
        public LabelValues Values { get; }
        public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalControl;
        public PaletteContent StateCommon { get; } = new PaletteContent();
    }

    /// <summary>Botón de opción Krypton sobre RadioButton.</summary>
    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton() { Values = new LabelValues(this); AutoSize = true; }
        public LabelValues Values { get; }
        public LabelStyle LabelStyle { get; set; } = LabelStyle.NormalControl;
        public PaletteContent StateCommon { get; } = new PaletteContent();
    }

    /// <summary>Selector de fecha Krypton sobre DateTimePicker.</summary>
    public class KryptonDateTimePicker : DateTimePicker
    {
        public bool CalendarShowToday { get; set; } = true;
        public InputControlStyle InputControlStyle { get; set; }
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
    }
    #endregion

    #region Rejilla
    /// <summary>Rejilla Krypton sobre DataGridView.</summary>
    public class KryptonDataGridView : DataGridView
    {
        public DataGridViewStyles GridStyles { get; } = new DataGridViewStyles();
        public bool HideOuterBorders { get; set; }
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public KryptonPalette Palette { get; set; }
        public PaletteDataGridView StateCommon { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateNormal { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateDisabled { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateSelected { get; } = new PaletteDataGridView();
        public PaletteDataGridView StatePressed { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateTracking { get; } = new PaletteDataGridView();
    }

    /// <summary>Columna de texto de una KryptonDataGridView.</summary>
    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn { }
    #endregion
}
