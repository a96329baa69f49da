/*
 * A Label that draws and measures its text with PGTextoCompuesto.Pintar, using its own painting
 * parameters. When the composite text reports a change, the label re-sizes itself if AutoSize is
 * on, then repaints.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PelveBex
{
	public class PGLabelCompuesto : Label
	{
		private PGTextoCompuesto _TextoCompuesto = new PGTextoCompuesto();
		private PGTextoCompuesto.ParametrosPintado _ParametrosTexto = new PGTextoCompuesto.ParametrosPintado();
		public PGTextoCompuesto.ParametrosPintado ParametrosTexto
		{
			get { return _ParametrosTexto; }
			set { _ParametrosTexto = value; }
		}
		public override string Text
		{
			get { return _TextoCompuesto.Titulo; }
			// The getter reads the composite title, so changes to base.Text that bypass this
			// setter are not shown.
			set { base.Text = value; _TextoCompuesto.Titulo = value; }
		}
		public PGLabelCompuesto()
			: base()
		{
			_TextoCompuesto.Modificado += new PGTextoCompuesto.Delegate_Modificado(_TextoCompuesto_Modificado);
		}

		private void _TextoCompuesto_Modificado(object sender)
		{
			// Switching AutoSize off and back on, with a layout pass after each, makes layout call
			// GetPreferredSize again for the new text.
			if (AutoSize)
			{
				AutoSize = false;
				PerformLayout();
				AutoSize = true;
				PerformLayout();
			}
			Refresh();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PGTextoCompuesto TextoCompuesto
		{
			get { return _TextoCompuesto; }
			set { _TextoCompuesto = value; }
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(new SolidBrush(BackColor), e.ClipRectangle);

			PGTextoCompuesto.Pintar(e.Graphics, _TextoCompuesto, ClientRectangle,true,Size,_ParametrosTexto);
		}
		public override Size GetPreferredSize(Size proposedSize)
		{
			proposedSize.Width = ClientRectangle.Width;
			// A zero height and the false flag make Pintar measure rather than draw, returning the
			// size needed at the current width.
			proposedSize.Height = 0;
			Graphics graph = Graphics.FromHwnd(Handle);
			Size tamLetra = PGTextoCompuesto.Pintar(graph, _TextoCompuesto, ClientRectangle, false, proposedSize,_ParametrosTexto);
			graph.Dispose();
			return tamLetra;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The painting parameters are disposed together with the label.
				if (_ParametrosTexto != null)
					_ParametrosTexto.Dispose();
			}
			base.Dispose(disposing);		
		}
	 }

}
