// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Navigator): KryptonNavigator muestra una
// barra con un botón por KryptonPage y enseña la página elegida (Pages, SelectedPage, SelectedIndex).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    #region Enumeraciones
    public enum NavigatorMode { BarTabGroup, BarTabOnly, BarRibbonTabGroup, BarRibbonTabOnly, BarCheckButtonGroupOutside, BarCheckButtonGroupInside, BarCheckButtonGroupOnly, BarCheckButtonOnly, HeaderBarCheckButtonGroup, Panel, Group }
    public enum MapKryptonPageText { None, Text, Title, Description, ToolTipTitle, ToolTipBody }
    public enum BarItemSizing { Individual, SameHeight, SameWidth, SameWidthAndHeight }
    public enum ButtonDisplay { Hide, ShowDisabled, ShowEnabled, Logic }
    #endregion

    #region Ajustes
    /// <summary>Ajustes de la barra de botones de página.</summary>
    public class NavigatorBar
    {
        readonly KryptonNavigator _Nav;
        VisualOrientation _Orientacion = VisualOrientation.Top;
        internal NavigatorBar(KryptonNavigator nav) { _Nav = nav; }
        public VisualOrientation BarOrientation { get => _Orientacion; set { _Orientacion = value; _Nav.ColocarBarra(); } }
        public MapKryptonPageText BarMapText { get; set; } = MapKryptonPageText.Text;
        public int BarMinimumHeight { get; set; } = 21;
        public ButtonStyle CheckButtonStyle { get; set; } = ButtonStyle.Standalone;
        public Size ItemMaximumSize { get; set; } = new Size(200, 200);
        public Size ItemMinimumSize { get; set; } = new Size(20, 20);
        /// <summary>
        /// Of these bar settings, only BarOrientation, BarMapText, ItemMinimumSize and
        /// ItemMaximumSize are read, by ColocarBarra and CrearBotones. ItemOrientation, ItemSizing,
        /// CheckButtonStyle and BarMinimumHeight are ignored, and each button sizes itself.
        /// </summary>
        public ButtonOrientation ItemOrientation { get; set; } = ButtonOrientation.Auto;
        public BarItemSizing ItemSizing { get; set; } = BarItemSizing.SameHeight;
    }

    /// <summary>Qué botones de la barra se muestran.</summary>
    public class NavigatorButton
    {
        /// <summary>
        /// These settings are never read: the stub's bar never shows close, context, previous or
        /// next buttons, unlike Krypton, where ShowEnabled shows them.
        /// </summary>
        public ButtonDisplay CloseButtonDisplay { get; set; } = ButtonDisplay.Logic;
        public ButtonDisplay ContextButtonDisplay { get; set; } = ButtonDisplay.Logic;
        public ButtonDisplay PreviousButtonDisplay { get; set; } = ButtonDisplay.Logic;
        public ButtonDisplay NextButtonDisplay { get; set; } = ButtonDisplay.Logic;
    }

    /// <summary>Textos de página que se llevan a la cabecera.</summary>
    public class NavigatorHeaderValues
    {
        public MapKryptonPageText MapHeading { get; set; } = MapKryptonPageText.Title;
        public MapKryptonPageText MapDescription { get; set; } = MapKryptonPageText.Description;
    }

    /// <summary>Ajustes de la cabecera.</summary>
    public class NavigatorHeader
    {
        /// <summary>
        /// None of the header settings are read: this stub never draws a navigator header, unlike
        /// Krypton's header modes such as HeaderBarCheckButtonGroup.
        /// </summary>
        public VisualOrientation HeaderPositionBar { get; set; } = VisualOrientation.Top;
        public NavigatorHeaderValues HeaderValuesPrimary { get; } = new NavigatorHeaderValues();
        public bool HeaderVisibleBar { get; set; } = true;
    }

    /// <summary>Estilo del navegador.</summary>
    public class PaletteNavigator
    {
        public PaletteTriple CheckButton { get; } = new PaletteTriple();
        public PaletteTriple Tab { get; } = new PaletteTriple();
        public PaletteBack Panel { get; } = new PaletteBack();
    }
    #endregion

    #region Página
    /// <summary>Página de un navegador: un Panel con textos e imágenes; Visible dice si se ofrece en la barra.</summary>
    [ToolboxItem(false)]
    public class KryptonPage : Panel, ISupportInitialize
    {
        bool _Visible = true;
        internal KryptonNavigator _Navegador;
        public KryptonPage() { Text = "Page"; Dock = DockStyle.Fill; }
        public string TextTitle { get; set; } = "";
        public string TextDescription { get; set; } = "";
        public string ToolTipTitle { get; set; } = "";
        public string ToolTipBody { get; set; } = "";
        public Image ImageSmall { get; set; }
        public Image ImageMedium { get; set; }
        public Image ImageLarge { get; set; }
        public string UniqueName { get; set; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        public int Flags { get; set; } = 65535;
        public Size AutoHiddenSlideSize { get; set; } = new Size(200, 200);
        public PaletteBack StateCommon { get; } = new PaletteBack();
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Si la página se ofrece en el navegador (no si es la que se está viendo).</summary>
        public new bool Visible
        {
            get => _Visible;
            set { if (_Visible == value) return; _Visible = value; _Navegador?.PaginaCambiada(this); }
        }
        public bool LastVisibleSet { get => _Visible; set => Visible = value; }

        /// <summary>Texto que corresponde a un texto de página.</summary>
        public string TextoSegun(MapKryptonPageText mapa)
        {
            string t = mapa == MapKryptonPageText.Title ? TextTitle : mapa == MapKryptonPageText.Description ? TextDescription
                : mapa == MapKryptonPageText.ToolTipTitle ? ToolTipTitle : mapa == MapKryptonPageText.ToolTipBody ? ToolTipBody : "";
            return string.IsNullOrEmpty(t) ? Text : t;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); _Navegador?.PaginaCambiada(this); }
    }

    /// <summary>Páginas de un navegador.</summary>
    public class KryptonPageCollection : Collection<KryptonPage>
    {
        readonly KryptonNavigator _Nav;
        internal KryptonPageCollection(KryptonNavigator nav) { _Nav = nav; }
        public void AddRange(KryptonPage[] paginas) { foreach (var p in paginas) Add(p); }
        protected override void InsertItem(int index, KryptonPage item) { base.InsertItem(index, item); _Nav.PaginaAnadida(item); }
        protected override void RemoveItem(int index) { var p = this[index]; base.RemoveItem(index); _Nav.PaginaQuitada(p); }
        protected override void SetItem(int index, KryptonPage item) { RemoveItem(index); InsertItem(index, item); }
        protected override void ClearItems() { var paginas = new KryptonPage[Count]; CopyTo(paginas, 0); base.ClearItems(); foreach (var p in paginas) _Nav.PaginaQuitada(p); }
    }
    #endregion

    #region Navegador
    /// <summary>Navegador: barra de botones (uno por página visible) y zona donde se ve la página elegida.</summary>
    public class KryptonNavigator : Control, ISupportInitialize
    {
        readonly FlowLayoutPanel _Barra = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = Padding.Empty };
        readonly Panel _Zona = new Panel { Dock = DockStyle.Fill };
        KryptonPage _Elegida;

        public KryptonNavigator()
        {
            Pages = new KryptonPageCollection(this);
            Bar = new NavigatorBar(this);
            Controls.Add(_Zona);
            Controls.Add(_Barra);
            ColocarBarra();
            Size = new Size(250, 150);
        }

        public KryptonPageCollection Pages { get; }
        public NavigatorBar Bar { get; }
        public NavigatorButton Button { get; } = new NavigatorButton();
        public NavigatorHeader Header { get; } = new NavigatorHeader();
        /// <summary>
        /// NavigatorMode is stored but never read: this stub always shows a bar with one button per
        /// visible page above the selected page, unlike Krypton, where the mode changes the layout;
        /// Panel mode, for example, shows no bar at all.
        /// </summary>
        public NavigatorMode NavigatorMode { get; set; } = NavigatorMode.BarTabGroup;
        public PaletteBackStyle PageBackStyle { get; set; } = PaletteBackStyle.ControlClient;
        /// <summary>
        /// AllowPageReorder is only stored: the bar buttons here cannot be dragged to reorder
        /// pages, unlike Krypton, where this setting lets the user reorder pages by dragging.
        /// </summary>
        public bool AllowPageReorder { get; set; } = true;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteNavigator StateCommon { get; } = new PaletteNavigator();
        public event EventHandler SelectedPageChanged;

        /// <summary>Página que se ve; sólo puede ser una página visible del navegador (o null).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KryptonPage SelectedPage
        {
            get => _Elegida;
            set
            {
                if (value != null && (!Pages.Contains(value) || !value.Visible)) return;
                if (_Elegida == value) return;
                // Mono deja colgada de su ventana de aparcamiento una página cuyo control se creó sin padre
                // (PGVentana.CrearTab) y que sigue oculta al crearse la zona: quitarla y añadirla la cuelga de la zona.
                if (value != null && value.IsHandleCreated && _Zona.IsHandleCreated) { _Zona.Controls.Remove(value); _Zona.Controls.Add(value); }
                _Elegida = value;
                foreach (var p in Pages) ((Control)p).Visible = p == value;
                foreach (RadioButton b in _Barra.Controls) b.Checked = b.Tag == value;
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Índice en Pages de la página que se ve (-1 si ninguna).</summary>
        public int SelectedIndex
        {
            get => _Elegida == null ? -1 : Pages.IndexOf(_Elegida);
            set { if (value >= 0 && value < Pages.Count) SelectedPage = Pages[value]; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal void ColocarBarra()
        {
            var o = Bar.BarOrientation;
            _Barra.Dock = o == VisualOrientation.Left ? DockStyle.Left : o == VisualOrientation.Right ? DockStyle.Right : o == VisualOrientation.Bottom ? DockStyle.Bottom : DockStyle.Top;
            _Barra.FlowDirection = o == VisualOrientation.Left || o == VisualOrientation.Right ? FlowDirection.TopDown : FlowDirection.LeftToRight;
            CrearBotones();
        }

        /// <summary>Vuelve a crear los botones de la barra, uno por página visible.</summary>
        void CrearBotones()
        {
            foreach (Control c in _Barra.Controls) c.Dispose();
            _Barra.Controls.Clear();
            bool vertical = _Barra.FlowDirection == FlowDirection.TopDown;
            foreach (var p in Pages)
            {
                if (!p.Visible) continue;
                var b = new RadioButton
                {
                    Appearance = Appearance.Button, AutoCheck = false, Tag = p, Checked = p == _Elegida, Margin = new Padding(1),
                    Text = p.TextoSegun(Bar.BarMapText), Image = p.ImageSmall, TextImageRelation = TextImageRelation.ImageBeforeText,
                    TextAlign = vertical ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter, ImageAlign = ContentAlignment.MiddleLeft,
                    AutoSize = true, MinimumSize = Bar.ItemMinimumSize, MaximumSize = Bar.ItemMaximumSize
                };
                b.Click += (s, e) => SelectedPage = (KryptonPage)((Control)s).Tag;
                _Barra.Controls.Add(b);
            }
        }

        internal void PaginaAnadida(KryptonPage p)
        {
            p._Navegador = this;
            ((Control)p).Visible = false;
            _Zona.Controls.Add(p);
            CrearBotones();
            if (_Elegida == null) SelectedPage = p;
        }

        internal void PaginaQuitada(KryptonPage p)
        {
            p._Navegador = null;
            _Zona.Controls.Remove(p);
            if (p == _Elegida) ElegirOtra();
            CrearBotones();
        }

        internal void PaginaCambiada(KryptonPage p)
        {
            if (p == _Elegida && !p.Visible) ElegirOtra();
            else if (_Elegida == null && p.Visible) SelectedPage = p;
            CrearBotones();
        }

        void ElegirOtra()
        {
            if (_Elegida != null) ((Control)_Elegida).Visible = false;
            _Elegida = null;
            KryptonPage otra = null;
            foreach (var p in Pages) if (p.Visible) { otra = p; break; }
            if (otra != null) SelectedPage = otra; else SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    #endregion
}
