using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PelveBex.Controles
{
    /// <summary>
    /// Ventana que edita en su sitio una lista de una propiedad de un objeto (con ControlCampoLista).
    /// </summary>
    public class EditorListas : KryptonForm
    {
        #region Variables

        private readonly ControlCampoLista _ControlLista = new ControlCampoLista();

        #endregion

        public EditorListas()
        {
            Insertable = true;
            StartPosition = FormStartPosition.CenterParent;
            Width = 450;
            Height = 350;
            ShowInTaskbar = false;
            _ControlLista.Dock = DockStyle.Fill;
            Controls.Add(_ControlLista);
        }

        #region Propiedades

        /// <summary>
        /// Objeto que tiene la lista como propiedad.
        /// </summary>
        public object ObjetoPadre { get; set; }

        /// <summary>
        /// Lista editada (se modifica en su sitio).
        /// </summary>
        public IList Lista { get; set; }

        /// <summary>
        /// Tipo de los elementos de la lista.
        /// </summary>
        public Type TipoDato { get; set; }

        public string Titulo
        {
            get { return Text; }
            set { Text = value; }
        }

        public PGFormatoFecha FormatoFecha { get; set; } = PGFormatoFecha.Fecha;

        /// <summary>
        /// Se pueden añadir elementos (una propiedad IEnumerable no lo permite: el control de
        /// lista oculta entonces sus botones de alta, baja y orden).
        /// </summary>
        public bool Insertable { get; set; }

        /// <summary>
        /// La lista ha cambiado durante la edición.
        /// </summary>
        public bool DatosModificados
        {
            get { return _ControlLista.DatosModificados; }
        }

        #endregion

        /// <summary>
        /// Carga la lista en el control: la propiedad de origen es la del objeto padre que la
        /// contiene.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _ControlLista.FormatoFecha = FormatoFecha;
            _ControlLista.TipoDato = TipoDato;
            _ControlLista.Titulo = Titulo;
            if (ObjetoPadre != null)
            {
                _ControlLista.PropiedadOrigen = ObjetoPadre.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && ReferenceEquals(p.GetValue(ObjetoPadre, null), Lista));
            }
            if (_ControlLista.PropiedadOrigen != null)
                _ControlLista.Lista = Lista;
        }
    }
}
