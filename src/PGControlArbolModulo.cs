/*
 * Builds a collapsible header panel that lists, as buttons, the sections of one module that a
 * session may use, and reports which one the user clicks. Each call to Actualizar rebuilds the
 * list from scratch, which also removes the buttons placed by the designer. Each button keeps its
 * section in Tag, and one shared click handler reads it back and raises ApartadoActivado with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGSesion;

namespace PelveBex
{
    internal partial class PGControlArbolModulo : UserControl
    {
        public delegate void Delegate_ApartadoActivado(object sender, PGApartado apartado);
        
        public event Delegate_ApartadoActivado ApartadoActivado;

        #region Constructores


        public PGControlArbolModulo()
        {
            InitializeComponent();
        }


        #endregion

        public void Actualizar(PGSesion sesion, PGModulo modulo)
        {

            
            // The controls are copied to an ArrayList before disposing them, because disposing a
            // child removes it from its parent's Controls, which would change the collection
            // during the loop.
            foreach(var k in new System.Collections.ArrayList(_TLApartados.Controls))
            {
                (k as Control).Dispose();
            }
            _TLApartados.Controls.Clear();
            // One AutoSize row style is added per new button, so styles from earlier calls or the
            // designer's rows must not stay behind.
            _TLApartados.RowStyles.Clear();
            _HGPrincipal.ValuesPrimary.Heading = modulo.Nombre;
            _HGPrincipal.ValuesPrimary.Image = PGUtilidades.GenerarBitmapDeImagen(modulo.Imagen, new System.Drawing.Size(32, 32));
            // Keeps the sections found both in the module and in the session, ordered by Posicion:
            // with module sections A (2), B (1) and C, and a session holding A and B, the buttons
            // are B then A.
            List<PGApartado> L_Apartados = modulo.Apartados.Where(a => sesion.Apartados.Contains(a))
                .OrderBy(a=> a.Posicion).ToList();
            foreach (var ap in L_Apartados)
            {
                ComponentFactory.Krypton.Toolkit.KryptonButton _KBApartado = new ComponentFactory.Krypton.Toolkit.KryptonButton();
                _KBApartado.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
                _KBApartado.Dock = System.Windows.Forms.DockStyle.Top;
                _KBApartado.Name = "BotonApartado_" + ap.Nombre;
                _KBApartado.Size = new System.Drawing.Size(154, 28);
                _KBApartado.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
                _KBApartado.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
                _KBApartado.Text = "Clientes";
                _KBApartado.Values.ExtraText = "";
                _KBApartado.Values.Image = PGUtilidades.GenerarBitmapDeImagen(ap.Imagen, new System.Drawing.Size(24, 24));
                _KBApartado.Values.ImageStates.ImageCheckedNormal = null;
                _KBApartado.Values.ImageStates.ImageCheckedPressed = null;
                _KBApartado.Values.ImageStates.ImageCheckedTracking = null;
                _KBApartado.Values.Text = ap.Nombre;
                // Only the final button gets a 2-pixel bottom margin below it.
                if (ap == L_Apartados.Last())
                {
                    _KBApartado.Margin = new Padding(5, 0, 0, 2);
                }
                else
                {
                    _KBApartado.Margin = new Padding(5, 0, 0, 0);
                }
                _KBApartado.StateCommon.Content.Padding = new Padding(0);
                // The section is stored in Tag so that bApartado_Click can recover it.
                _KBApartado.Tag = ap;
                _KBApartado.Click += bApartado_Click;
                _TLApartados.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                _TLApartados.Controls.Add(_KBApartado);
            }


            
        }

        private void bApartado_Click(object sender, EventArgs e)
        {
            if (ApartadoActivado != null)
            {
                // The clicked button is the sender, so its Tag gives the section, while
                // subscribers receive this control as their sender.
                ApartadoActivado(this, (sender as Control).Tag as PGApartado);
            }
        }
    }
}
