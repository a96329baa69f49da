// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Toolkit): menú contextual con títulos,
// grupos de elementos, elementos y separadores; se abre como ContextMenuStrip y lanza el Click de cada elemento.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>Estado de un elemento de menú.</summary>
    public class PaletteContextMenuItemState
    {
        public PaletteContent ItemTextStandard { get; } = new PaletteContent();
        public PaletteContent ItemTextAlternate { get; } = new PaletteContent();
    }

    /// <summary>Elementos de un menú o de un grupo de elementos.</summary>
    public class KryptonContextMenuCollection : Collection<KryptonContextMenuItemBase>
    {
        public void AddRange(KryptonContextMenuItemBase[] items) { foreach (var i in items) Add(i); }
    }

    /// <summary>Base de todo lo que puede ir en un menú contextual.</summary>
    [ToolboxItem(false)]
    public abstract class KryptonContextMenuItemBase : Component
    {
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }

        /// <summary>Añade a la lista de WinForms lo que representa este elemento.</summary>
        internal abstract void Construir(ToolStripItemCollection destino);

        internal static void ConstruirTodos(KryptonContextMenuCollection items, ToolStripItemCollection destino)
        {
            foreach (var item in items) if (item.Visible) item.Construir(destino);
        }
    }

    /// <summary>Título de una sección del menú.</summary>
    public class KryptonContextMenuHeading : KryptonContextMenuItemBase
    {
        public KryptonContextMenuHeading() : this("Heading") { }
        public KryptonContextMenuHeading(string text) { Text = text; }
        public string Text { get; set; }
        public string ExtraText { get; set; } = "";
        public Image Image { get; set; }
        public Color ImageTransparentColor { get; set; } = Color.Empty;

        internal override void Construir(ToolStripItemCollection destino)
        {
            var etiqueta = new ToolStripLabel(string.IsNullOrEmpty(ExtraText) ? Text : Text + " " + ExtraText, Image) { Font = new Font(SystemFonts.MenuFont, FontStyle.Bold) };
            destino.Add(etiqueta);
        }
    }

    /// <summary>Grupo de elementos que se muestran seguidos.</summary>
    public class KryptonContextMenuItems : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItems() { }
        public KryptonContextMenuItems(KryptonContextMenuItemBase[] items) { Items.AddRange(items); }
        public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
        public bool ImageColumn { get; set; } = true;
        internal override void Construir(ToolStripItemCollection destino) => ConstruirTodos(Items, destino);
    }

    /// <summary>Línea de separación.</summary>
    public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
    {
        public bool Horizontal { get; set; } = true;
        internal override void Construir(ToolStripItemCollection destino) => destino.Add(new ToolStripSeparator());
    }

    /// <summary>Elemento pulsable, con submenú si tiene Items; lanza Click al elegirlo.</summary>
    public class KryptonContextMenuItem : KryptonContextMenuItemBase
    {
        public KryptonContextMenuItem() : this("MenuItem") { }
        public KryptonContextMenuItem(string text) { Text = text; }
        public KryptonContextMenuItem(string text, EventHandler click) : this(text) { if (click != null) Click += click; }
        public KryptonContextMenuItem(string text, Image image, EventHandler click) : this(text, click) { Image = image; }
        public event EventHandler Click;
        public string Text { get; set; }
        public string ExtraText { get; set; } = "";
        public Image Image { get; set; }
        public Color ImageTransparentColor { get; set; } = Color.Empty;
        public bool Enabled { get; set; } = true;
        public bool Checked { get; set; }
        public bool CheckOnClick { get; set; }
        public bool AutoClose { get; set; } = true;
        public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
        public PaletteContextMenuItemState StateNormal { get; } = new PaletteContextMenuItemState();
        public PaletteContextMenuItemState StateDisabled { get; } = new PaletteContextMenuItemState();
        public PaletteContextMenuItemState StateHighlight { get; } = new PaletteContextMenuItemState();

        /// <summary>Lanza Click como si se hubiese elegido el elemento.</summary>
        public void PerformClick()
        {
            if (!Enabled) return;
            if (CheckOnClick) Checked = !Checked;
            Click?.Invoke(this, EventArgs.Empty);
        }

        internal override void Construir(ToolStripItemCollection destino)
        {
            var item = new ToolStripMenuItem(Text, Image) { Enabled = Enabled, Checked = Checked, ToolTipText = ExtraText };
            if (Image != null && Image.Height > 16) item.ImageScaling = ToolStripItemImageScaling.None;
            ConstruirTodos(Items, item.DropDownItems);
            if (Items.Count == 0) item.Click += (s, e) => PerformClick();
            destino.Add(item);
        }
    }

    /// <summary>Menú contextual: se abre con Show y lanza el Click del elemento elegido.</summary>
    public class KryptonContextMenu : Component
    {
        ContextMenuStrip _Menu;
        public KryptonContextMenu() { }
        public KryptonContextMenu(IContainer container) : this() { container?.Add(this); }
        public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public KryptonPalette Palette { get; set; }
        public object Tag { get; set; }
        public event CancelEventHandler Opening;
        public event EventHandler Opened;
        public event ToolStripDropDownClosedEventHandler Closed;

        /// <summary>Abre el menú en la posición del ratón.</summary>
        public bool Show(object caller) => Show(caller, Control.MousePosition);

        /// <summary>Abre el menú en un punto de pantalla; devuelve false si no se abre (cancelado o vacío).</summary>
        public bool Show(object caller, Point screenPt)
        {
            var args = new CancelEventArgs();
            Opening?.Invoke(this, args);
            if (args.Cancel) return false;
            _Menu?.Dispose();
            _Menu = new ContextMenuStrip();
            KryptonContextMenuItemBase.ConstruirTodos(Items, _Menu.Items);
            if (_Menu.Items.Count == 0) return false;
            _Menu.Closed += (s, e) => Closed?.Invoke(this, e);
            _Menu.Show(screenPt);
            Opened?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>Cierra el menú si está abierto.</summary>
        public void Close() => _Menu?.Close();

        protected override void Dispose(bool disposing) { if (disposing) _Menu?.Dispose(); base.Dispose(disposing); }
    }
}
