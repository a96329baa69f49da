// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Toolkit): botones, conjuntos de botones
// marcables y ButtonSpecs (botones de cabecera que se muestran como Button y lanzan Click).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Valores de botón
    /// <summary>Texto, texto extra e imagen de un botón; el texto es el del control dueño.</summary>
    public class ButtonValues
    {
        readonly Control _Dueno;
        Image _Imagen;
        internal ButtonValues(Control dueno) { _Dueno = dueno; }
        public string Text { get => _Dueno.Text; set => _Dueno.Text = value; }
        /// <summary>
        /// ExtraText, ImageTransparentColor and ImageStates are only stored in this stub and never
        /// drawn, whereas Krypton shows the extra text beside the main text and uses the per-state
        /// images when painting the button.
        /// </summary>
        public string ExtraText { get; set; } = "";
        public Image Image
        {
            get => _Imagen;
            set { _Imagen = value; if (_Dueno is ButtonBase b) { b.Image = value; b.TextImageRelation = TextImageRelation.ImageBeforeText; } else _Dueno.Invalidate(); }
        }
        public Color ImageTransparentColor { get; set; } = Color.Empty;
        public ImageStatesValues ImageStates { get; } = new ImageStatesValues();
    }

    /// <summary>Imágenes por estado de un botón marcable.</summary>
    public class ImageStatesValues
    {
        public Image ImageDisabled { get; set; }
        public Image ImageNormal { get; set; }
        public Image ImagePressed { get; set; }
        public Image ImageTracking { get; set; }
        public Image ImageCheckedNormal { get; set; }
        public Image ImageCheckedPressed { get; set; }
        public Image ImageCheckedTracking { get; set; }
    }
    #endregion

    #region Botones
    /// <summary>Botón Krypton: un Button (IButtonControl: DialogResult, AcceptButton/CancelButton).</summary>
    public class KryptonButton : Button
    {
        /// <summary>
        /// Krypton's KryptonButton paints itself instead of deriving from the WinForms Button. In
        /// this stub it is a plain Button, so ButtonStyle, Orientation, PaletteMode and the palette
        /// states below are stored but never read when painting, unlike Krypton, where they set the
        /// button's look.
        /// </summary>
        public KryptonButton() { Values = new ButtonValues(this); }
        public ButtonValues Values { get; }
        public ButtonStyle ButtonStyle { get; set; } = ButtonStyle.Standalone;
        public VisualOrientation Orientation { get; set; } = VisualOrientation.Top;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple StateNormal { get; } = new PaletteTriple();
        public PaletteTriple StateDisabled { get; } = new PaletteTriple();
        public PaletteTriple StatePressed { get; } = new PaletteTriple();
        public PaletteTriple StateTracking { get; } = new PaletteTriple();
        public PaletteTriple OverrideDefault { get; } = new PaletteTriple();
        public PaletteTriple OverrideFocus { get; } = new PaletteTriple();
    }

    /// <summary>Botón que queda marcado o desmarcado al pulsarlo.</summary>
    public class KryptonCheckButton : KryptonButton
    {
        bool _Marcado;
        internal KryptonCheckSet _Conjunto;
        public event EventHandler CheckedChanged;
        public PaletteTriple StateCheckedNormal { get; } = new PaletteTriple();
        public PaletteTriple StateCheckedPressed { get; } = new PaletteTriple();
        public PaletteTriple StateCheckedTracking { get; } = new PaletteTriple();

        /// <summary>Indica si el botón está marcado; se ve hundido mientras lo está.</summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get => _Marcado;
            set
            {
                if (_Marcado == value) return;
                _Marcado = value;
                // The checked look here is a fixed dark back colour. The StateChecked palettes are
                // never read, unlike Krypton, which draws checked buttons from them.
                if (value) BackColor = SystemColors.ControlDark; else { ResetBackColor(); UseVisualStyleBackColor = true; }
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Dentro de un conjunto que no deja desmarcar, el botón marcado sigue marcado.
            if (!(_Conjunto != null && _Marcado && !_Conjunto.AllowUncheck)) Checked = !Checked;
            base.OnClick(e);
        }
    }

    /// <summary>Mantiene marcado un solo botón de los que agrupa.</summary>
    public class KryptonCheckSet : Component, ISupportInitialize
    {
        KryptonCheckButton _Marcado;
        public KryptonCheckSet() { CheckButtons = new ColeccionBotones(this); }
        public KryptonCheckSet(IContainer container) : this() { container?.Add(this); }
        public event EventHandler CheckedButtonChanged;
        public bool AllowUncheck { get; set; }
        public ColeccionBotones CheckButtons { get; }

        /// <summary>Botón marcado del conjunto (null si ninguno); marcar uno desmarca los demás.</summary>
        public KryptonCheckButton CheckedButton
        {
            get => _Marcado;
            set
            {
                if (_Marcado == value) return;
                if (value != null && !CheckButtons.Contains(value)) throw new ArgumentException("El botón no pertenece al conjunto.");
                var anterior = _Marcado;
                _Marcado = value;
                if (anterior != null) anterior.Checked = false;
                if (value != null) value.Checked = true;
                CheckedButtonChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        void BotonCambiado(object sender, EventArgs e)
        {
            var boton = (KryptonCheckButton)sender;
            if (boton.Checked) CheckedButton = boton;
            else if (boton == _Marcado) CheckedButton = null;
        }

        /// <summary>Botones del conjunto.</summary>
        public class ColeccionBotones : Collection<KryptonCheckButton>
        {
            readonly KryptonCheckSet _Set;
            internal ColeccionBotones(KryptonCheckSet set) { _Set = set; }
            public void AddRange(KryptonCheckButton[] botones) { foreach (var b in botones) Add(b); }
            protected override void InsertItem(int index, KryptonCheckButton item)
            {
                base.InsertItem(index, item);
                item._Conjunto = _Set;
                item.CheckedChanged += _Set.BotonCambiado;
                if (item.Checked) _Set.CheckedButton = item;
            }
            protected override void RemoveItem(int index) { Soltar(this[index]); base.RemoveItem(index); }
            protected override void ClearItems() { foreach (var b in this) Soltar(b); base.ClearItems(); }
            void Soltar(KryptonCheckButton b)
            {
                b.CheckedChanged -= _Set.BotonCambiado;
                b._Conjunto = null;
                if (_Set._Marcado == b) _Set.CheckedButton = null;
            }
        }
    }

    /// <summary>Argumentos del evento DropDown: menú que se va a abrir; Cancel evita abrirlo.</summary>
    public class ContextPositionMenuArgs : CancelEventArgs
    {
        public ContextPositionMenuArgs(KryptonContextMenu menu) { KryptonContextMenu = menu; }
        public KryptonContextMenu KryptonContextMenu { get; }
    }

    /// <summary>Botón que abre su menú contextual (con Splitter, sólo la flecha de la derecha lo abre).</summary>
    public class KryptonDropButton : KryptonButton
    {
        int _XRaton = -1;
        public KryptonDropButton() { StateCommon.Back.ImagenCambiada += (s, e) => Invalidate(); }
        public event EventHandler<ContextPositionMenuArgs> DropDown;
        public KryptonContextMenu KryptonContextMenu { get; set; }
        public VisualOrientation DropDownPosition { get; set; } = VisualOrientation.Bottom;
        public VisualOrientation DropDownOrientation { get; set; } = VisualOrientation.Bottom;
        public bool Splitter { get; set; } = true;
        internal const int AnchoFlecha = 16;

        protected override void OnMouseUp(MouseEventArgs mevent) { _XRaton = mevent.X; base.OnMouseUp(mevent); }

        protected override void OnClick(EventArgs e)
        {
            bool enFlecha = !Splitter || _XRaton < 0 || _XRaton >= Width - AnchoFlecha;
            _XRaton = -1;
            if (enFlecha) AbrirMenu(); else base.OnClick(e);
        }

        /// <summary>Lanza DropDown y, si no se cancela, abre el menú junto al botón.</summary>
        protected virtual void AbrirMenu()
        {
            var args = new ContextPositionMenuArgs(KryptonContextMenu);
            DropDown?.Invoke(this, args);
            if (args.Cancel || KryptonContextMenu == null) return;
            Point p;
            switch (DropDownPosition)
            {
                case VisualOrientation.Top: p = new Point(0, 0); break;
                case VisualOrientation.Left: p = new Point(0, 0); break;
                case VisualOrientation.Right: p = new Point(Width, 0); break;
                default: p = new Point(0, Height); break;
            }
            KryptonContextMenu.Show(this, PointToScreen(p));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Imagen de fondo de StateCommon: arriba y centrada con TopMiddle, arriba a la izquierda con los demás estilos.
            var fondo = StateCommon.Back.Image;
            if (fondo != null)
                e.Graphics.DrawImage(fondo, StateCommon.Back.ImageStyle == PaletteImageStyle.TopMiddle ? (Width - fondo.Width) / 2 : 0, 0, fondo.Width, fondo.Height);
            // Flecha de despliegue a la derecha.
            int x = Width - AnchoFlecha / 2 - 4, y = Height / 2 - 2;
            e.Graphics.FillPolygon(Enabled ? Brushes.Black : Brushes.Gray, new[] { new Point(x - 4, y), new Point(x + 4, y), new Point(x, y + 4) });
        }
    }

    /// <summary>Argumentos con un color.</summary>
    public class ColorEventArgs : EventArgs
    {
        public ColorEventArgs(Color color) { Color = color; }
        public Color Color { get; }
    }

    /// <summary>Botón que deja elegir un color y lo pinta en SelectedRect de su imagen.</summary>
    public class KryptonColorButton : KryptonDropButton
    {
        Color _Color = Color.Red;
        public event EventHandler<ColorEventArgs> SelectedColorChanged;
        public Rectangle SelectedRect { get; set; } = new Rectangle(0, 12, 16, 4);
        public Color EmptyBorderColor { get; set; } = Color.DarkGray;

        /// <summary>Color elegido; al cambiar se pinta en la imagen y se lanza SelectedColorChanged.</summary>
        public Color SelectedColor
        {
            get => _Color;
            set
            {
                if (_Color == value) return;
                _Color = value;
                if (Values.Image is Bitmap bmp)
                {
                    using (var g = Graphics.FromImage(bmp))
                    using (var pincel = new SolidBrush(value))
                        g.FillRectangle(pincel, Rectangle.Intersect(SelectedRect, new Rectangle(Point.Empty, bmp.Size)));
                    Values.Image = bmp;
                }
                Invalidate();
                SelectedColorChanged?.Invoke(this, new ColorEventArgs(value));
            }
        }

        /// <summary>
        /// Krypton's KryptonColorButton opens a menu of colour choices. This stub goes straight to
        /// a ColorDialog without calling the base method, so DropDown is not raised and any
        /// KryptonContextMenu is ignored.
        /// </summary>
        protected override void AbrirMenu()
        {
            using (var dlg = new ColorDialog { Color = _Color, FullOpen = true })
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK) SelectedColor = dlg.Color;
        }
    }
    #endregion

    #region ButtonSpecs
    /// <summary>Botón que un control muestra en su cabecera; lanza Click al pulsarlo.</summary>
    [ToolboxItem(false)]
    public abstract class ButtonSpec : Component
    {
        string _Texto = "", _Extra = "", _TituloAyuda = "", _TextoAyuda = "";
        Image _Imagen;
        PaletteButtonSpecStyle _Tipo;
        ButtonEnabled _Habilitado = ButtonEnabled.True;
        bool _Visible = true, _Marcado;
        public event EventHandler Click;
        internal event EventHandler Cambiado;

        public string Text { get => _Texto; set { _Texto = value ?? ""; Avisar(); } }
        public string ExtraText { get => _Extra; set { _Extra = value ?? ""; Avisar(); } }
        public Image Image { get => _Imagen; set { _Imagen = value; Avisar(); } }
        public Color ImageTransparentColor { get; set; } = Color.Empty;
        public Image ToolTipImage { get; set; }
        public string ToolTipTitle { get => _TituloAyuda; set { _TituloAyuda = value ?? ""; Avisar(); } }
        public string ToolTipBody { get => _TextoAyuda; set { _TextoAyuda = value ?? ""; Avisar(); } }
        public PaletteButtonSpecStyle Type { get => _Tipo; set { _Tipo = value; Avisar(); } }
        public ButtonEnabled Enabled { get => _Habilitado; set { _Habilitado = value; Avisar(); } }
        public bool Visible { get => _Visible; set { _Visible = value; Avisar(); } }
        public bool Checked { get => _Marcado; set { _Marcado = value; Avisar(); } }
        public string UniqueName { get; set; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        /// <summary>
        /// Style, Orientation, Edge, ImageTransparentColor and ToolTipImage are only stored and
        /// never read in this stub, while Krypton uses them to place and draw the button.
        /// </summary>
        public PaletteButtonStyle Style { get; set; }
        public PaletteButtonOrientation Orientation { get; set; } = PaletteButtonOrientation.Inherit;
        public PaletteRelativeEdgeAlign Edge { get; set; } = PaletteRelativeEdgeAlign.Inherit;
        public KryptonContextMenu KryptonContextMenu { get; set; }
        public object Tag { get; set; }

        /// <summary>Lanza Click como si se hubiese pulsado (y abre el menú asociado, si lo hay).</summary>
        public void PerformClick()
        {
            if (_Habilitado == ButtonEnabled.False) return;
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Texto que se ve en el botón: el propio o el símbolo de su tipo.</summary>
        internal string TextoVisible()
        {
            // Krypton draws a palette image for each Type. This stub returns a text symbol
            // instead, or empty text for any type not listed below.
            if (_Texto.Length > 0 || _Imagen != null) return _Texto;
            switch (_Tipo)
            {
                case PaletteButtonSpecStyle.ArrowLeft: case PaletteButtonSpecStyle.Previous: return "◄";
                case PaletteButtonSpecStyle.ArrowRight: case PaletteButtonSpecStyle.Next: return "►";
                case PaletteButtonSpecStyle.ArrowUp: return "▲";
                case PaletteButtonSpecStyle.ArrowDown: case PaletteButtonSpecStyle.DropDown: return "▼";
                case PaletteButtonSpecStyle.Close: case PaletteButtonSpecStyle.FormClose: return "×";
                default: return "";
            }
        }

        void Avisar() => Cambiado?.Invoke(this, EventArgs.Empty);
        public override string ToString() => _Texto;
    }

    /// <summary>Estilo de botón de un ButtonSpec.</summary>
    public enum PaletteButtonStyle { Inherit, Standalone, Alternate, LowProfile, ButtonSpec, Custom1, Custom2, Custom3 }

    /// <summary>ButtonSpec de uso general (KryptonHeader y otros controles).</summary>
    public class ButtonSpecAny : ButtonSpec { }

    /// <summary>ButtonSpec de un KryptonHeaderGroup: va en la cabecera primaria o en la secundaria.</summary>
    public class ButtonSpecHeaderGroup : ButtonSpec
    {
        public HeaderLocation HeaderLocation { get; set; } = HeaderLocation.PrimaryHeader;
    }

    /// <summary>Colección de ButtonSpecs de un control; avisa al control de cada cambio.</summary>
    public class ButtonSpecCollection<T> : Collection<T> where T : ButtonSpec
    {
        readonly Action _Cambio;
        internal ButtonSpecCollection(Action cambio) { _Cambio = cambio; }
        public void AddRange(T[] specs) { foreach (var s in specs) Add(s); }
        void Aviso(object s, EventArgs e) => _Cambio();
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.Cambiado += Aviso; _Cambio(); }
        protected override void RemoveItem(int index) { this[index].Cambiado -= Aviso; base.RemoveItem(index); _Cambio(); }
        protected override void ClearItems() { foreach (var s in this) s.Cambiado -= Aviso; base.ClearItems(); _Cambio(); }
        protected override void SetItem(int index, T item) { this[index].Cambiado -= Aviso; base.SetItem(index, item); item.Cambiado += Aviso; _Cambio(); }
    }

    /// <summary>Fila de botones que muestra unos ButtonSpecs (de derecha a izquierda) con Enabled, Visible y Text.</summary>
    internal class BarraButtonSpecs : FlowLayoutPanel
    {
        readonly ToolTip _Ayuda = new ToolTip();
        internal bool MostrarAyudas;
        public BarraButtonSpecs()
        {
            Dock = DockStyle.Right; AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WrapContents = false; FlowDirection = FlowDirection.RightToLeft; BackColor = Color.Transparent;
            Padding = new Padding(2); Margin = Padding.Empty;
        }

        /// <summary>Vuelve a crear un botón por cada ButtonSpec visible.</summary>
        internal void Mostrar(IEnumerable<ButtonSpec> specs)
        {
            foreach (Control c in Controls) c.Dispose();
            Controls.Clear();
            _Ayuda.RemoveAll();
            foreach (var spec in specs)
            {
                if (!spec.Visible) continue;
                var b = new Button
                {
                    Text = spec.TextoVisible(), Image = spec.Image, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Enabled = spec.Enabled != ButtonEnabled.False, Margin = new Padding(1), Tag = spec, FlatStyle = FlatStyle.Flat,
                    TextImageRelation = TextImageRelation.ImageBeforeText, MinimumSize = new Size(22, 22)
                };
                b.FlatAppearance.BorderSize = 0;
                b.Click += (s, e) =>
                {
                    var sp = (ButtonSpec)((Control)s).Tag;
                    sp.PerformClick();
                    sp.KryptonContextMenu?.Show(this, ((Control)s).PointToScreen(new Point(0, ((Control)s).Height)));
                };
                if (MostrarAyudas && (spec.ToolTipTitle.Length > 0 || spec.ToolTipBody.Length > 0))
                    _Ayuda.SetToolTip(b, (spec.ToolTipTitle + "\n" + spec.ToolTipBody).Trim());
                Controls.Add(b);
            }
        }

        protected override void Dispose(bool disposing) { if (disposing) _Ayuda.Dispose(); base.Dispose(disposing); }
    }
    #endregion
}
