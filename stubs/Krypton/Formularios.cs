// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Toolkit): KryptonForm sobre Form.
using System.ComponentModel;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>Ventana Krypton: un Form de WinForms con las opciones de marco que se fijan.</summary>
    public class KryptonForm : Form
    {
        /// <summary>Dibujar el marco propio de Krypton; en el sustituto el marco es siempre el del sistema.</summary>
        [DefaultValue(true)]
        public bool AllowFormChrome { get; set; } = true;
        public bool AllowStatusStripMerge { get; set; } = true;
        public HeaderStyle HeaderStyle { get; set; } = HeaderStyle.Form;
        public PaletteMode PaletteMode { get; set; } = PaletteMode.Global;
        public KryptonPalette Palette { get; set; }
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public string TextExtra { get; set; } = "";
    }
}
