// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Ribbon): cinta con pestañas, grupos y
// botones que lanzan Click.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Ribbon
{
    /// <summary>Colección que avisa a la cinta de cada cambio.</summary>
    public class ColeccionCinta<T> : Collection<T>
    {
        internal Action Cambio;
        public void AddRange(T[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Cambio?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Cambio?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Cambio?.Invoke(); }
    }

    /// <summary>Botón de un grupo de la cinta.</summary>
    public class KryptonRibbonGroupButton
    {
        internal Button _Boton;
        bool _Habilitado = true, _Visible = true;
        public event EventHandler Click;
        public string TextLine1 { get; set; } = "Button";
        public string TextLine2 { get; set; } = "";
        public Image ImageSmall { get; set; }
        public Image ImageLarge { get; set; }
        public string ToolTipTitle { get; set; } = "";
        public string ToolTipBody { get; set; } = "";
        public object Tag { get; set; }
        public bool Enabled { get => _Habilitado; set { _Habilitado = value; if (_Boton != null) _Boton.Enabled = value; } }
        public bool Visible { get => _Visible; set { _Visible = value; if (_Boton != null) _Boton.Visible = value; } }
        /// <summary>Lanza Click si el botón está habilitado.</summary>
        public void PerformClick() { if (_Habilitado) Click?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>Grupo de botones con título.</summary>
    public class KryptonRibbonGroup
    {
        public string TextLine1 { get; set; } = "Group";
        public ColeccionCinta<KryptonRibbonGroupButton> Items { get; } = new ColeccionCinta<KryptonRibbonGroupButton>();
    }

    /// <summary>Pestaña de la cinta.</summary>
    public class KryptonRibbonTab
    {
        public string Text { get; set; } = "Tab";
        public ColeccionCinta<KryptonRibbonGroup> Groups { get; } = new ColeccionCinta<KryptonRibbonGroup>();
    }

    /// <summary>Cinta: una fila de pestañas y, debajo, los grupos de la pestaña elegida con sus botones.</summary>
    public class KryptonRibbon : Control
    {
        readonly TabControl _Pestanas = new TabControl { Dock = DockStyle.Fill };
        readonly ToolTip _Ayuda = new ToolTip();
        public KryptonRibbon()
        {
            Dock = DockStyle.Top; Height = 110;
            Controls.Add(_Pestanas);
            RibbonTabs.Cambio = Construir;
        }
        public ColeccionCinta<KryptonRibbonTab> RibbonTabs { get; } = new ColeccionCinta<KryptonRibbonTab>();
        public KryptonRibbonTab SelectedTab
        {
            get => _Pestanas.SelectedIndex < 0 ? null : RibbonTabs[_Pestanas.SelectedIndex];
            set { int i = RibbonTabs.IndexOf(value); if (i >= 0) _Pestanas.SelectedIndex = i; }
        }

        /// <summary>Vuelve a crear pestañas, grupos y botones.</summary>
        public void Construir()
        {
            _Pestanas.TabPages.Clear();
            foreach (var tab in RibbonTabs)
            {
                tab.Groups.Cambio = Construir;
                var pagina = new TabPage(tab.Text);
                var fila = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
                foreach (var grupo in tab.Groups)
                {
                    grupo.Items.Cambio = Construir;
                    var caja = new GroupBox { Text = grupo.TextLine1, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    var botones = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, WrapContents = false };
                    foreach (var item in grupo.Items)
                    {
                        var b = new Button
                        {
                            Text = (item.TextLine1 + "\n" + item.TextLine2).Trim(), Image = item.ImageLarge ?? item.ImageSmall, AutoSize = true,
                            TextImageRelation = TextImageRelation.ImageAboveText, Enabled = item.Enabled, Visible = item.Visible, Tag = item
                        };
                        b.Click += (s, e) => ((KryptonRibbonGroupButton)((Control)s).Tag).PerformClick();
                        if (item.ToolTipTitle.Length + item.ToolTipBody.Length > 0) _Ayuda.SetToolTip(b, (item.ToolTipTitle + "\n" + item.ToolTipBody).Trim());
                        item._Boton = b;
                        botones.Controls.Add(b);
                    }
                    caja.Controls.Add(botones);
                    fila.Controls.Add(caja);
                }
                pagina.Controls.Add(fila);
                _Pestanas.TabPages.Add(pagina);
            }
        }
    }
}
