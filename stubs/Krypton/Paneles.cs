// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Toolkit): paneles, grupos, cabeceras
// (con Heading, Description, Image y sus ButtonSpecs como botones), contenedor partido y borde.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Paneles
    /// <summary>Panel Krypton: un Panel con estilo de fondo.</summary>
    public class KryptonPanel : Panel, ISupportInitialize
    {
        /// <summary>
        /// PanelBackStyle and the State values are never read: the background is the plain Panel
        /// BackColor, unlike Krypton, which paints the panel from the palette style.
        /// </summary>
        public PaletteBackStyle PanelBackStyle { get; set; } = PaletteBackStyle.PanelClient;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteBack StateCommon { get; } = new PaletteBack();
        public PaletteBack StateNormal { get; } = new PaletteBack();
        public PaletteBack StateDisabled { get; } = new PaletteBack();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Panel interior de un KryptonGroup o un KryptonHeaderGroup.</summary>
    [ToolboxItem(false)]
    public class KryptonGroupPanel : KryptonPanel
    {
        public KryptonGroupPanel() { Dock = DockStyle.Fill; }
    }

    /// <summary>Grupo: un Panel con borde que guarda sus controles en Panel.</summary>
    public class KryptonGroup : Panel, ISupportInitialize
    {
        public KryptonGroup()
        {
            Panel = new KryptonGroupPanel { Name = "Panel" };
            Controls.Add(Panel);
            Padding = new Padding(1);
            // The border is the fixed single Windows Forms border, and GroupBorderStyle and the
            // State border values are never read, unlike Krypton, which draws the group border
            // from the palette.
            BorderStyle = BorderStyle.FixedSingle;
        }
        public KryptonGroupPanel Panel { get; }
        /// <summary>El tamaño automático se aplica también al Panel interior.</summary>
        public override bool AutoSize { get => base.AutoSize; set { base.AutoSize = value; Panel.AutoSize = value; } }
        public override AutoSizeMode AutoSizeMode { get => base.AutoSizeMode; set { base.AutoSizeMode = value; Panel.AutoSizeMode = value; } }
        public PaletteBackStyle GroupBackStyle { get; set; } = PaletteBackStyle.ControlClient;
        public PaletteBorderStyle GroupBorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple StateNormal { get; } = new PaletteTriple();
        public PaletteTriple StateDisabled { get; } = new PaletteTriple();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Contenedor partido cuyos Panel1 y Panel2 son KryptonPanel (ocupan los paneles de SplitContainer).</summary>
    public class KryptonSplitContainer : SplitContainer, ISupportInitialize
    {
        public KryptonSplitContainer()
        {
            Panel1 = new KryptonSplitterPanel { Name = "Panel1" };
            Panel2 = new KryptonSplitterPanel { Name = "Panel2" };
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
        }
        public new KryptonSplitterPanel Panel1 { get; }
        public new KryptonSplitterPanel Panel2 { get; }
        public PaletteBack StateCommon { get; } = new PaletteBack();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Panel de un KryptonSplitContainer.</summary>
    [ToolboxItem(false)]
    public class KryptonSplitterPanel : KryptonGroupPanel { }

    /// <summary>Línea de borde horizontal o vertical.</summary>
    public class KryptonBorderEdge : Control
    {
        public KryptonBorderEdge() { Size = new Size(50, 1); }
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public PaletteBorderStyle BorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
        public PaletteBorder StateCommon { get; } = new PaletteBorder();

        protected override void OnPaint(PaintEventArgs e)
        {
            // BorderStyle and every StateCommon value except Color1 are ignored here, and the line
            // is one pixel of Color1 or ControlDark, unlike Krypton, which takes the edge's colour
            // and width from the palette style.
            using (var lapiz = new Pen(StateCommon.Color1.IsEmpty ? SystemColors.ControlDark : StateCommon.Color1))
                if (Orientation == Orientation.Horizontal) e.Graphics.DrawLine(lapiz, 0, Height / 2, Width, Height / 2);
                else e.Graphics.DrawLine(lapiz, Width / 2, 0, Width / 2, Height);
        }
    }
    #endregion

    #region Cabeceras
    /// <summary>Título, descripción e imagen de una cabecera; avisa a la cabecera de cada cambio.</summary>
    public class HeaderValues
    {
        string _Titulo, _Descripcion;
        Image _Imagen;
        internal event EventHandler Cambiado;
        internal HeaderValues(string titulo, string descripcion) { _Titulo = titulo; _Descripcion = descripcion; }
        public string Heading { get => _Titulo; set { _Titulo = value; Avisar(); } }
        public string Description { get => _Descripcion; set { _Descripcion = value; Avisar(); } }
        public Image Image { get => _Imagen; set { _Imagen = value; Avisar(); } }
        /// <summary>
        /// ImageTransparentColor is stored but never applied: OnPaint draws the image as it is,
        /// unlike Krypton, where pixels of that colour are drawn transparent.
        /// </summary>
        public Color ImageTransparentColor { get; set; } = Color.Empty;
        void Avisar() => Cambiado?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Cabecera: dibuja imagen, título y descripción, y muestra sus ButtonSpecs como botones.</summary>
    public class KryptonHeader : Control
    {
        readonly BarraButtonSpecs _Barra = new BarraButtonSpecs();
        HeaderValues _Valores;
        HeaderStyle _Estilo = HeaderStyle.Primary;

        public KryptonHeader() : this(new HeaderValues("Heading", "Description")) { }

        internal KryptonHeader(HeaderValues valores)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            _Valores = valores;
            _Valores.Cambiado += (s, e) => { if (AutoSize) Height = AltoNecesario(); Invalidate(); };
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>(MostrarBotones);
            Controls.Add(_Barra);
            base.AutoSize = true;
            Size = new Size(175, 31);
            BackColor = SystemColors.GradientInactiveCaption;
        }

        public HeaderValues Values => _Valores;
        public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }
        public bool AllowButtonSpecToolTips { get => _Barra.MostrarAyudas; set { _Barra.MostrarAyudas = value; MostrarBotones(); } }
        public HeaderStyle HeaderStyle
        {
            get => _Estilo;
            // The style only switches the back colour between two system colours, so Custom1 to
            // Custom3, Form, Calendar and the dock styles all look like Primary here, unlike
            // Krypton, which gives each style its own palette look.
            set { _Estilo = value; BackColor = value == HeaderStyle.Secondary ? SystemColors.Control : SystemColors.GradientInactiveCaption; }
        }
        /// <summary>
        /// Orientation is stored but never read: the image and texts are always laid out
        /// horizontally, unlike Krypton, which draws Left and Right headers vertically.
        /// </summary>
        public VisualOrientation Orientation { get; set; } = VisualOrientation.Top;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple StateNormal { get; } = new PaletteTriple();
        public PaletteTriple StateDisabled { get; } = new PaletteTriple();

        /// <summary>Con AutoSize (por defecto) el alto es el que piden la imagen y los textos.</summary>
        [DefaultValue(true)]
        public override bool AutoSize { get => base.AutoSize; set { base.AutoSize = value; if (value) Height = AltoNecesario(); } }

        int AltoNecesario()
        {
            int alto = TextRenderer.MeasureText(_Valores.Heading ?? "", StateCommon.Content.ShortText.Font ?? new Font(Font, FontStyle.Bold)).Height;
            if (!string.IsNullOrEmpty(_Valores.Description)) alto += TextRenderer.MeasureText(_Valores.Description, StateCommon.Content.LongText.Font ?? Font).Height;
            return Math.Max(MinimumSize.Height, Math.Max(alto, Math.Max(_Valores.Image?.Height ?? 0, _Barra.PreferredSize.Height)) + 6);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            => base.SetBoundsCore(x, y, width, AutoSize && _Valores != null ? AltoNecesario() : height, specified);

        /// <summary>Botones que se muestran (los de la colección y, en un grupo, los que éste añade).</summary>
        internal Func<ButtonSpec[]> OrigenBotones;
        internal void MostrarBotones() => _Barra.Mostrar(OrigenBotones != null ? OrigenBotones() : ButtonSpecs.Cast<ButtonSpec>().ToArray());

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 4;
            var img = _Valores.Image;
            if (img != null)
            {
                e.Graphics.DrawImage(img, x, Math.Max(0, (Height - img.Height) / 2), img.Width, img.Height);
                x += img.Width + 4;
            }
            var zona = new Rectangle(x, 2, Math.Max(0, Width - x - _Barra.Width - 4), Height - 4);
            var fuenteTitulo = StateCommon.Content.ShortText.Font ?? new Font(Font, FontStyle.Bold);
            var fuenteDescripcion = StateCommon.Content.LongText.Font ?? Font;
            var formato = TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            bool conDescripcion = !string.IsNullOrEmpty(_Valores.Description);
            int altoTitulo = TextRenderer.MeasureText(_Valores.Heading ?? "", fuenteTitulo).Height;
            var rTitulo = conDescripcion ? new Rectangle(zona.X, zona.Y, zona.Width, altoTitulo) : zona;
            TextRenderer.DrawText(e.Graphics, _Valores.Heading ?? "", fuenteTitulo, rTitulo, ForeColor, formato | (conDescripcion ? 0 : TextFormatFlags.VerticalCenter));
            if (conDescripcion)
                TextRenderer.DrawText(e.Graphics, _Valores.Description, fuenteDescripcion, new Rectangle(zona.X, zona.Y + altoTitulo, zona.Width, zona.Height - altoTitulo), ForeColor, formato | TextFormatFlags.WordBreak);
        }
    }

    /// <summary>Grupo con cabecera primaria (arriba), secundaria (abajo) y Panel; se puede plegar a la primaria.</summary>
    public class KryptonHeaderGroup : Panel, ISupportInitialize
    {
        readonly KryptonHeader _Primaria, _Secundaria;
        readonly ButtonSpecAny _Flecha = new ButtonSpecAny { Type = PaletteButtonSpecStyle.ArrowUp };
        bool _Plegado, _AutoFlecha = true, _VerPrimaria = true, _VerSecundaria = true;
        int _AltoDesplegado;

        public KryptonHeaderGroup()
        {
            ValuesPrimary = new HeaderValues("Heading", "");
            ValuesSecondary = new HeaderValues("Description", "");
            Panel = new KryptonGroupPanel { Name = "Panel" };
            _Primaria = new KryptonHeader(ValuesPrimary) { Dock = DockStyle.Top };
            _Secundaria = new KryptonHeader(ValuesSecondary) { Dock = DockStyle.Bottom, HeaderStyle = HeaderStyle.Secondary };
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecHeaderGroup>(MostrarBotones);
            _Primaria.OrigenBotones = () => BotonesDe(HeaderLocation.PrimaryHeader);
            _Secundaria.OrigenBotones = () => BotonesDe(HeaderLocation.SecondaryHeader);
            _Flecha.Click += (s, e) => Collapsed = !Collapsed;
            Controls.Add(Panel);
            Controls.Add(_Primaria);
            Controls.Add(_Secundaria);
            Size = new Size(200, 120);
            MostrarBotones();
        }

        public KryptonGroupPanel Panel { get; }
        /// <summary>El tamaño automático se aplica también al Panel interior.</summary>
        public override bool AutoSize { get => base.AutoSize; set { base.AutoSize = value; Panel.AutoSize = value; } }
        public override AutoSizeMode AutoSizeMode { get => base.AutoSizeMode; set { base.AutoSizeMode = value; Panel.AutoSizeMode = value; } }
        public HeaderValues ValuesPrimary { get; }
        public HeaderValues ValuesSecondary { get; }
        public ButtonSpecCollection<ButtonSpecHeaderGroup> ButtonSpecs { get; }
        public event EventHandler CollapsedChanged;

        /// <summary>Plegado: sólo se ve la cabecera primaria y el alto se reduce al de ésta.</summary>
        [DefaultValue(false)]
        public bool Collapsed
        {
            get => _Plegado;
            set
            {
                if (_Plegado == value) return;
                _Plegado = value;
                if (value) _AltoDesplegado = Height;
                Panel.Visible = !value;
                _Secundaria.Visible = !value && _VerSecundaria;
                _Flecha.Type = value ? PaletteButtonSpecStyle.ArrowDown : PaletteButtonSpecStyle.ArrowUp;
                MostrarBotones();
                if (Dock != DockStyle.Fill && Dock != DockStyle.Left && Dock != DockStyle.Right)
                    Height = value ? _Primaria.Height + Padding.Vertical : Math.Max(_AltoDesplegado, _Primaria.Height);
                CollapsedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool AutoCollapseArrow { get => _AutoFlecha; set { _AutoFlecha = value; MostrarBotones(); } }
        /// <summary>
        /// CollapseTarget is never read: collapsing always hides the secondary header and leaves
        /// only the primary, unlike Krypton, where CollapsedToSecondary and CollapsedToBoth keep
        /// the secondary header in view.
        /// </summary>
        public HeaderGroupCollapsedTarget CollapseTarget { get; set; }
        public bool HeaderVisiblePrimary { get => _VerPrimaria; set { _VerPrimaria = value; _Primaria.Visible = value; } }
        public bool HeaderVisibleSecondary { get => _VerSecundaria; set { _VerSecundaria = value; _Secundaria.Visible = value && !_Plegado; } }
        public HeaderStyle HeaderStylePrimary { get => _Primaria.HeaderStyle; set => _Primaria.HeaderStyle = value; }
        public HeaderStyle HeaderStyleSecondary { get => _Secundaria.HeaderStyle; set => _Secundaria.HeaderStyle = value; }
        /// <summary>
        /// Both header positions are stored but never read: the primary header stays docked at the
        /// top and the secondary at the bottom, unlike Krypton, which moves each header to the
        /// chosen edge.
        /// </summary>
        public VisualOrientation HeaderPositionPrimary { get; set; } = VisualOrientation.Top;
        public VisualOrientation HeaderPositionSecondary { get; set; } = VisualOrientation.Bottom;
        public bool AllowButtonSpecToolTips { get => _Primaria.AllowButtonSpecToolTips; set { _Primaria.AllowButtonSpecToolTips = value; _Secundaria.AllowButtonSpecToolTips = value; } }
        public PaletteBackStyle GroupBackStyle { get; set; } = PaletteBackStyle.ControlClient;
        public PaletteBorderStyle GroupBorderStyle { get; set; } = PaletteBorderStyle.ControlClient;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteHeaderGroup StateCommon { get; } = new PaletteHeaderGroup();
        public PaletteHeaderGroup StateNormal { get; } = new PaletteHeaderGroup();
        public PaletteHeaderGroup StateDisabled { get; } = new PaletteHeaderGroup();
        public void BeginInit() { }
        public void EndInit() { }

        ButtonSpec[] BotonesDe(HeaderLocation donde)
        {
            var lista = ButtonSpecs.Where(b => b.HeaderLocation == donde).Cast<ButtonSpec>().ToList();
            if (donde == HeaderLocation.PrimaryHeader && _AutoFlecha) lista.Insert(0, _Flecha);
            return lista.ToArray();
        }

        void MostrarBotones()
        {
            if (_Primaria == null) return;
            _Primaria.MostrarBotones();
            _Secundaria.MostrarBotones();
        }
    }
    #endregion
}
