using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PelveBex.Controles
{
    /// <summary>
    /// Grupo de PGCustomRadioButton, uno por elemento del origen de datos, con uno solo marcado.
    /// El valor es el del elemento marcado (según ValueMember), o null.
    /// </summary>
    public class PGGrupoRadioButtons : UserControl
    {
        #region Delegados y eventos

        public delegate void Delegate_CheckedChanged(object sender, EventArgs e);

        /// <summary>
        /// Se ha marcado otro elemento.
        /// </summary>
        [Category("Action")]
        public event Delegate_CheckedChanged ValorCambiado;

        #endregion

        #region Variables

        private readonly FlowLayoutPanel _Panel = new FlowLayoutPanel();
        private object _DataSource;
        private string _DisplayMember;
        private string _ValueMember;
        private List<ParCombo> _Elementos = new List<ParCombo>();
        private bool _Marcando;

        #endregion

        public PGGrupoRadioButtons()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.Color.Transparent;
            _Panel.FlowDirection = FlowDirection.TopDown;
            _Panel.WrapContents = false;
            _Panel.AutoSize = true;
            _Panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _Panel.Dock = DockStyle.Fill;
            _Panel.BackColor = System.Drawing.Color.Transparent;
            Controls.Add(_Panel);
        }

        #region Propiedades

        /// <summary>
        /// Valor del elemento marcado; asignar un valor que no está desmarca todos.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Valor
        {
            get
            {
                for (int i = 0; i < _Panel.Controls.Count; i++)
                {
                    if (((PGCustomRadioButton)_Panel.Controls[i]).Checked)
                        return _Elementos[i].Valor;
                }
                return null;
            }
            set
            {
                _Marcando = true;
                for (int i = 0; i < _Panel.Controls.Count; i++)
                    ((PGCustomRadioButton)_Panel.Controls[i]).Checked = value != null && Equals(_Elementos[i].Valor, value);
                _Marcando = false;
            }
        }

        #endregion

        #region Funciones

        /// <summary>
        /// Fija el origen de datos y sus miembros (se aplican con ActualizarDataSource).
        /// </summary>
        public void SetDataSource(object dataSource, string displayMember, string valueMember)
        {
            _DataSource = dataSource;
            _DisplayMember = displayMember;
            _ValueMember = valueMember;
        }

        /// <summary>
        /// Vuelve a crear un botón por elemento del origen, conservando el valor marcado.
        /// </summary>
        public void ActualizarDataSource()
        {
            object valor = Valor;
            SuspendLayout();
            foreach (Control c in _Panel.Controls.Cast<Control>().ToList())
                c.Dispose();
            _Panel.Controls.Clear();
            _Elementos = DarElementos(_DataSource, _DisplayMember, _ValueMember);
            foreach (ParCombo elemento in _Elementos)
            {
                PGCustomRadioButton boton = new PGCustomRadioButton();
                boton.Text = elemento.Texto;
                boton.Margin = new Padding(0);
                boton.CheckedChanged += Boton_CheckedChanged;
                _Panel.Controls.Add(boton);
            }
            ResumeLayout();
            Valor = valor;
        }

        private void Boton_CheckedChanged(object sender, EventArgs e)
        {
            if (_Marcando || !((PGCustomRadioButton)sender).Checked)
                return;
            _Marcando = true;
            foreach (PGCustomRadioButton boton in _Panel.Controls)
            {
                if (boton != sender)
                    boton.Checked = false;
            }
            _Marcando = false;
            if (ValorCambiado != null)
                ValorCambiado(this, EventArgs.Empty);
        }

        /// <summary>
        /// Pares texto/valor de un origen de datos (lista, DataTable u otro IListSource). Sin
        /// miembro, el texto o el valor es el propio elemento.
        /// </summary>
        internal static List<ParCombo> DarElementos(object dataSource, string displayMember, string valueMember)
        {
            List<ParCombo> resultado = new List<ParCombo>();
            IEnumerable lista = dataSource is IListSource ? (dataSource as IListSource).GetList() : dataSource as IEnumerable;
            if (lista == null || dataSource is string)
                return resultado;
            foreach (object elemento in lista)
                resultado.Add(new ParCombo(Convert.ToString(Miembro(elemento, displayMember)), Miembro(elemento, valueMember)));
            return resultado;
        }

        private static object Miembro(object elemento, string miembro)
        {
            if (elemento == null || string.IsNullOrEmpty(miembro))
                return elemento;
            PropertyDescriptor propiedad = TypeDescriptor.GetProperties(elemento).Find(miembro, true);
            return propiedad == null ? elemento : propiedad.GetValue(elemento);
        }

        #endregion
    }
}
