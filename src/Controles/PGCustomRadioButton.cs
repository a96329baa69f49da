/*
 * Pairs a Krypton radio button with a wrapping label, exposing the button's checked state and the
 * label's text as this control's Checked and Text. Clicking the label checks the button, and
 * button changes are re-raised as CheckedChanged with this control as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelveBex.Controles
{
	public partial class PGCustomRadioButton : UserControl
	{
		public delegate void Delegate_CheckedChanged(object sender, EventArgs e);
		[Category("Action"), Description("Indica cuando el valor cambia")]
		public event Delegate_CheckedChanged CheckedChanged;
		public PGCustomRadioButton()
		{
			InitializeComponent();
			// Keeps wrapped text beside the button: designer width 235 minus button width 18 gives
			// a maximum label width of 217.
			_LTexto.MaximumSize = new Size(this.Size.Width - _RBBoton.Size.Width, this.Size.Height);
		}
		public bool Checked { get => _RBBoton.Checked; set => _RBBoton.Checked = value; }
		public override string Text { get => _LTexto.Text; set => _LTexto.Text = value; }

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Height is the taller of the label and the button plus 5, then plus 5 more.
			return new Size(_LTexto.Width+_RBBoton.Width, Math.Max(_LTexto.Height, _RBBoton.Height+5) +5);
		}

		private void PGCustomRadioButton_Resize(object sender, EventArgs e)
		{
			_LTexto.MaximumSize = new Size(this.Size.Width - _RBBoton.Size.Width, this.Size.Height);
		}

		private void _LTexto_Click(object sender, EventArgs e)
		{
			_RBBoton.Checked = true;
		}

		private void _RBBoton_CheckedChanged(object sender, EventArgs e)
		{
			if (CheckedChanged != null)
				CheckedChanged(this, EventArgs.Empty);
		}

		private void PGCustomRadioButton_Load(object sender, EventArgs e)
		{
            
		}
	}
}
