using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    /// Página de control del servidor: una fila (PGControlServicio) por servicio cargado, con
    /// los botones para configurarlo, iniciarlo, finalizarlo o abortarlo.
    /// </summary>
    public class PGFControlServicios : PGVentana
    {
        #region Campos

        /// <summary>
        /// Tabla con un PGControlServicio por servicio; el contenedor del servidor la rellena y
        /// guarda el PGServicio en el Tag de cada control.
        /// </summary>
        public TableLayoutPanel _TLServicios;

        #endregion Campos

        #region Constructor

        /// <summary>
        /// Crea la página con la tabla de servicios vacía.
        /// </summary>
        public PGFControlServicios()
        {
            _TLServicios = new TableLayoutPanel();
            _TLServicios.Name = "_TLServicios";
            _TLServicios.Dock = DockStyle.Fill;
            _TLServicios.AutoScroll = true;
            _TLServicios.ColumnCount = 1;
            _TLServicios.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            PanelCategoria1.Controls.Add(_TLServicios);

            PGCategoriaVentana categoria = new PGCategoriaVentana();
            categoria.NumPanel = 0;
            categoria.Panel = PanelCategoria1;
            categoria.Titulo = "Servicios";
            Categorias.Add(categoria);

            Name = "PGFControlServicios";
            Titulo = "Control";
            Descripcion = "Estado de los servicios del servidor";
            Imagen = Properties.Resources.AplicacionServidor;
        }

        #endregion Constructor

        #region Métodos

        /// <summary>
        /// Refresca cada fila con el estado actual de su servicio.
        /// </summary>
        public void ActualizarServicios()
        {
            foreach (Control control in _TLServicios.Controls)
            {
                PGControlServicio controlServicio = control as PGControlServicio;
                if (controlServicio != null && controlServicio.Tag is PGServicio)
                {
                    controlServicio.Actualizar((controlServicio.Tag as PGServicio).Info);
                }
            }
        }

        #endregion Métodos
    }
}
