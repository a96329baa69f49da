/*
 * Shows one module of a session as a header plus one button per section that the module includes,
 * and raises ApartadoActivado with the section stored in the clicked button's Tag. Actualizar sets
 * _Modulo, which CargarCabecera reads to fill the header. The header text is rebuilt each time the
 * header is resized, so the description stays fitted to its current width.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using log4net;
using System.Drawing;

namespace PelveBex
{
    public partial class PGControlMenuModulo : UserControl
    {
        public PGControlMenuModulo()
        {
            InitializeComponent();
        }

        public void Actualizar(Clases.Areas.PGSesion.PGSesion sesion, int idModulo)
        {
            // Clearing first stops a repeated call from adding buttons on top of an earlier
            // module's buttons.
            _FLApartados.Controls.Clear();
            // idModulo must match a module in the session; otherwise _Modulo is null and the
            // filter below throws.
            _Modulo = sesion.Modulos.FirstOrDefault(m => m.ID == idModulo);
            // Buttons follow the session's order of sections, keeping only those whose ID the
            // module also lists.
            foreach (var a in sesion.Apartados.Where(a => _Modulo.Apartados.Exists(am => am.ID == a.ID)))
            {
                var b = new ComponentFactory.Krypton.Toolkit.KryptonButton();
                b.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                b.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
                b.Dock = DockStyle.Fill;
                b.Location = new Point(3, 3);
                b.MinimumSize = new Size(80, 105);
                b.Name = "Boton_" + a.Nombre;
                b.Size = new Size(83, 105);
                b.StateCommon.Content.ShortText.Font = this.Font;
                b.StateCommon.Content.ShortText.MultiLineH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
                b.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
                b.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
                b.StateCommon.Content.Image.ImageV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
                b.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Center;
                b.Values.Image = PGUtilidades.GenerarBitmapDeImagen(a.Imagen, new Size(64, 64));
                b.Margin = new Padding(0, 0, 0, 0);
                _SuperToolTip.SetToolTip(b,a.Descripcion,a.Nombre, PGUtilidades.GenerarBitmapDeImagen(a.Imagen, new Size(32, 32)));
                // The name is split into two parts that are shown on two lines.
                PGUtilidades.DividirCadena(a.Nombre, out string parte1, out string parte2);
                b.Values.Text = parte1 + "\r\n" + parte2;
                b.Click += bApartado_Click;
                // The section is stored in Tag so that bApartado_Click can hand it to subscribers.
                b.Tag = a;
                _FLApartados.Controls.Add(b);
            }
            
            CargarCabecera();
            _HModulo.Values.Image = null;
            _SuperToolTip.SetToolTip(_HModulo, _Modulo.Descripcion, _Modulo.Nombre, PGUtilidades.GenerarBitmapDeImagen(_Modulo.Imagen, new Size(32, 32)));
        }

        private void bApartado_Click(object sender, EventArgs e)
        {
            if(ApartadoActivado != null) ApartadoActivado((sender as Control).Tag as PGApartado);
        }
        private void CargarCabecera()
        {
            // The empty catch absorbs failures such as a resize arriving while _Modulo is still
            // null.
            try
            {
                _HModulo.Values.Heading = _Modulo.Nombre;
                // The header width divided by 5.5 is truncated to the int size passed on, e.g. 174
                // px gives 31.
                _HModulo.Values.Description = PGUtilidades.CrearParrafo(_Modulo.Descripcion, (int)(_HModulo.Width / 5.5), true, 2);
            }
            catch { }
        }

        private void _HModulo_SizeChanged(object sender, EventArgs e)
        {
            CargarCabecera();
        }
    }
}
