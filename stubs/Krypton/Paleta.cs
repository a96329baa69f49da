// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Toolkit): enumeraciones, valores de
// paleta y estilo (propiedades que se guardan y se leen; salvo la imagen de fondo de KryptonDropButton,
// no cambian el dibujo), KryptonPalette y KryptonManager.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Enumeraciones
    public enum InheritBool { Inherit, True, False }
    public enum PaletteRelativeAlign { Inherit = -1, Near, Center, Far }
    public enum PaletteRelativeEdgeAlign { Inherit = -1, Near, Far }
    [Flags] public enum PaletteDrawBorders { None = 0, Top = 1, Bottom = 2, TopBottom = 3, Left = 4, Right = 8, LeftRight = 12, All = 15, Inherit = 16 }
    public enum PaletteColorStyle { Inherit = -1, Solid, Linear, LinearDiagonal, Sigma, Switch25, Switch33, Switch50, Switch90, Rounded, GlassNormalFull }
    public enum PaletteImageStyle { Inherit = -1, Stretch, Tile, CenterMiddle, TopLeft, TopMiddle, TopRight, EnabledColor = 100 }
    public enum PaletteTextTrim { Inherit = -1, Hide, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum PaletteButtonOrientation { Inherit = -1, Auto, FixedTop, FixedBottom, FixedLeft, FixedRight }
    public enum PaletteButtonSpecStyle { Generic, Close, Context, Next, Previous, ArrowLeft, ArrowRight, ArrowUp, ArrowDown, DropDown, PinVertical, PinHorizontal, FormClose, FormMin, FormMax, FormRestore, Undo, Redo, Cut, Copy, Paste }
    public enum PaletteBackStyle { ControlClient, ControlAlternate, ControlGroupBox, ControlToolTip, ControlRibbon, ControlRibbonAppMenu, ControlCustom1, ControlCustom2, ControlCustom3, ControlPanel, GridBackgroundList, GridBackgroundSheet, GridBackgroundCustom1, GridCustom1, GridCustom2, GridCustom3, GroupBorder, PanelClient, PanelAlternate, PanelRibbonInactive, PanelCustom1, PanelCustom2, PanelCustom3, PanelStandalone, TabHighProfile, TabStandardProfile, TabLowProfile, TabCustom1, TabCustom2, TabCustom3 }
    public enum PaletteBorderStyle { ContextMenuSeparator, ControlClient, GridHeaderColumnList, GridHeaderColumnCustom1, GridDataCellList, HeaderPrimary, HeaderSecondary, HeaderForm, HeaderCustom1, HeaderCustom2 }
    public enum PaletteMode { Global, ProfessionalSystem, ProfessionalOffice2003, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Custom }
    public enum PaletteModeManager { ProfessionalSystem, ProfessionalOffice2003, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Custom }
    public enum ButtonStyle { Standalone, Alternate, LowProfile, BreadCrumb, ListItem, ButtonSpec, NavigatorStack, NavigatorOverflow, NavigatorMini, Form, Cluster, Gallery, Custom1, Custom2, Custom3 }
    public enum HeaderStyle { Primary, Secondary, DockInactive, DockActive, Form, Calendar, Custom1, Custom2, Custom3 }
    public enum LabelStyle { NormalControl, BoldControl, ItalicControl, TitleControl, NormalPanel, BoldPanel, ItalicPanel, TitlePanel, Custom1, Custom2, Custom3 }
    public enum ButtonEnabled { Container, True, False }
    public enum VisualOrientation { Top, Bottom, Left, Right }
    public enum ButtonOrientation { Auto, FixedTop, FixedBottom, FixedLeft, FixedRight }
    public enum HeaderLocation { PrimaryHeader, SecondaryHeader }
    public enum HeaderGroupCollapsedTarget { CollapsedToPrimary, CollapsedToSecondary, CollapsedToBoth }
    public enum GridStyle { List, Sheet, Custom1 }
    public enum DataGridViewStyle { List, Sheet, Custom1, Custom2, Custom3, Mixed }
    #endregion

    #region Valores de estilo
    /// <summary>Fondo: colores, degradado e imagen.</summary>
    public class PaletteBack
    {
        public Color Color1 { get; set; } = Color.Empty;
        public Color Color2 { get; set; } = Color.Empty;
        public PaletteColorStyle ColorStyle { get; set; } = PaletteColorStyle.Inherit;
        public float ColorAngle { get; set; } = -1;
        Image _Imagen;
        /// <summary>Se lanza al cambiar Image, para que el control dueño se vuelva a dibujar.</summary>
        internal event EventHandler ImagenCambiada;
        public Image Image { get => _Imagen; set { _Imagen = value; ImagenCambiada?.Invoke(this, EventArgs.Empty); } }
        public PaletteImageStyle ImageStyle { get; set; } = PaletteImageStyle.Inherit;
        public InheritBool Draw { get; set; }
    }

    /// <summary>Borde: colores, lados dibujados, redondeo y grosor.</summary>
    public class PaletteBorder : PaletteBack
    {
        public PaletteDrawBorders DrawBorders { get; set; } = PaletteDrawBorders.Inherit;
        public int Rounding { get; set; } = -1;
        public int Width { get; set; } = -1;
    }

    /// <summary>Texto corto o largo de un contenido.</summary>
    public class PaletteContentText
    {
        public Font Font { get; set; }
        public Color Color1 { get; set; } = Color.Empty;
        public Color Color2 { get; set; } = Color.Empty;
        public PaletteRelativeAlign TextH { get; set; } = PaletteRelativeAlign.Inherit;
        public PaletteRelativeAlign TextV { get; set; } = PaletteRelativeAlign.Inherit;
        public PaletteRelativeAlign MultiLineH { get; set; } = PaletteRelativeAlign.Inherit;
        public InheritBool MultiLine { get; set; }
        public PaletteTextTrim Trim { get; set; } = PaletteTextTrim.Inherit;
        public PaletteImageStyle ImageStyle { get; set; } = PaletteImageStyle.Inherit;
    }

    /// <summary>Alineación de la imagen de un contenido.</summary>
    public class PaletteContentImage
    {
        public PaletteRelativeAlign ImageH { get; set; } = PaletteRelativeAlign.Inherit;
        public PaletteRelativeAlign ImageV { get; set; } = PaletteRelativeAlign.Inherit;
    }

    /// <summary>Contenido: textos, imagen y márgenes.</summary>
    public class PaletteContent
    {
        public PaletteContentText ShortText { get; } = new PaletteContentText();
        public PaletteContentText LongText { get; } = new PaletteContentText();
        public PaletteContentImage Image { get; } = new PaletteContentImage();
        /// <summary>Fuente del contenido de una celda de rejilla.</summary>
        public Font Font { get; set; }
        public Padding Padding { get; set; } = new Padding(-1);
    }

    /// <summary>Fondo, borde y contenido de un estado.</summary>
    public class PaletteTriple
    {
        public PaletteBack Back { get; } = new PaletteBack();
        public PaletteBorder Border { get; } = new PaletteBorder();
        public PaletteContent Content { get; } = new PaletteContent();
    }

    /// <summary>Estado de una cabecera: el de un triple más el margen de la cabecera.</summary>
    public class PaletteHeader : PaletteTriple
    {
        public Padding HeaderPadding { get; set; } = new Padding(-1);
    }

    /// <summary>Estado de un grupo con cabeceras.</summary>
    public class PaletteHeaderGroup : PaletteTriple
    {
        public PaletteHeader HeaderPrimary { get; } = new PaletteHeader();
        public PaletteHeader HeaderSecondary { get; } = new PaletteHeader();
    }

    /// <summary>Estado de una rejilla.</summary>
    public class PaletteDataGridView
    {
        public PaletteBackStyle BackStyle { get; set; } = PaletteBackStyle.GridBackgroundList;
        public PaletteBack Background { get; } = new PaletteBack();
        public PaletteTriple DataCell { get; } = new PaletteTriple();
        public PaletteTriple HeaderColumn { get; } = new PaletteTriple();
        public PaletteTriple HeaderRow { get; } = new PaletteTriple();
    }

    /// <summary>Estilo de una rejilla en cada estado.</summary>
    public class KryptonPaletteGrid
    {
        public PaletteDataGridView StateCommon { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateNormal { get; } = new PaletteDataGridView();
        public PaletteDataGridView StatePressed { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateSelected { get; } = new PaletteDataGridView();
        public PaletteDataGridView StateTracking { get; } = new PaletteDataGridView();
    }

    /// <summary>Estilos con los que se dibuja una KryptonDataGridView.</summary>
    public class DataGridViewStyles
    {
        public DataGridViewStyle Style { get; set; } = DataGridViewStyle.List;
        public GridStyle StyleColumn { get; set; }
        public GridStyle StyleRow { get; set; }
        public GridStyle StyleDataCells { get; set; }
        public PaletteBackStyle StyleBackground { get; set; } = PaletteBackStyle.GridBackgroundList;
    }

    /// <summary>Estilo de un contenido con estado (cabeceras de la paleta).</summary>
    public class KryptonPaletteHeader
    {
        public PaletteHeader StateCommon { get; } = new PaletteHeader();
    }
    #endregion

    #region Paleta y gestor
    /// <summary>Paleta a medida: guarda los estilos que se le asignan.</summary>
    public class KryptonPalette : Component
    {
        public KryptonPalette() { }
        public KryptonPalette(IContainer container) : this() { container?.Add(this); }
        /// <summary>
        /// BasePaletteMode is only stored: values left as Inherit are never filled in from a base
        /// palette here, unlike Krypton, where a custom palette takes every unset value from its
        /// base mode.
        /// </summary>
        public PaletteMode BasePaletteMode { get; set; } = PaletteMode.Office2007Blue;
        public GridStylesPaleta GridStyles { get; } = new GridStylesPaleta();
        public HeaderStylesPaleta HeaderStyles { get; } = new HeaderStylesPaleta();

        public class GridStylesPaleta
        {
            public KryptonPaletteGrid GridCommon { get; } = new KryptonPaletteGrid();
            public KryptonPaletteGrid GridCustom1 { get; } = new KryptonPaletteGrid();
        }

        public class HeaderStylesPaleta
        {
            public KryptonPaletteHeader HeaderCustom1 { get; } = new KryptonPaletteHeader();
            public KryptonPaletteHeader HeaderCustom2 { get; } = new KryptonPaletteHeader();
        }
    }

    /// <summary>Gestor global: guarda la paleta global y su modo.</summary>
    public class KryptonManager : Component
    {
        static KryptonPalette _PaletaGlobal;
        static PaletteModeManager _Modo = PaletteModeManager.Office2007Blue;
        public KryptonManager() { }
        public KryptonManager(IContainer container) : this() { container?.Add(this); }
        /// <summary>
        /// The setter only stores the palette and repaints nothing, unlike Krypton, where assigning
        /// a global palette restyles every Krypton control whose PaletteMode is Global.
        /// </summary>
        public KryptonPalette GlobalPalette { get => _PaletaGlobal; set => _PaletaGlobal = value; }
        /// <summary>
        /// The setter only stores the mode and nothing is redrawn, unlike Krypton, where changing
        /// the global mode restyles the controls that use the global palette.
        /// </summary>
        public PaletteModeManager GlobalPaletteMode { get => _Modo; set => _Modo = value; }
        /// <summary>
        /// Returns only a palette assigned through GlobalPalette, and null when none was assigned,
        /// unlike Krypton, which always returns the palette in use, including the built-in palette
        /// of the current mode.
        /// </summary>
        public static KryptonPalette CurrentGlobalPalette => _PaletaGlobal;
    }
    #endregion
}
