using System;
using System.Windows.Forms;
using PelveBex;

namespace ModuloEjemplo
{
    /// <summary>
    /// Ventana de la persona: un GestorClase sobre FichaPersona; los botones de la barra del
    /// cliente (nuevo, guardar, eliminar, actualizar…) los atiende PGVentanaEntidad.
    /// </summary>
    public class VentanaPersona : PGVentanaEntidad, PGIFormularioEntidad
    {
        #region Campos

        private readonly FichaPersona _Ficha = new FichaPersona();
        private readonly GestorClase _Gestor = new GestorClase();

        #endregion

        #region Constructor

        public VentanaPersona()
        {
            Text = "Persona";
            _Gestor.Dock = DockStyle.Fill;
            _Gestor.OrigenDatos = new GestorClase.OrigenDatos_Objeto(_Ficha);
            _Gestor.RegenerarConfiguracionDefecto();
            // En una página de categoría, como espera PGVentana para listar sus errores.
            PanelCategoria1.Controls.Add(_Gestor);
            Categorias.Add(new PGCategoriaVentana { NumPanel = 0, Panel = PanelCategoria1, Titulo = "Datos" });
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Editor de los datos (también para las pruebas).
        /// </summary>
        public GestorClase Gestor
        {
            get { return _Gestor; }
        }

        private EntidadPersona Persona
        {
            get { return (EntidadPersona)Entidad; }
        }

        #endregion

        #region PGIFormularioEntidad

        Type PGIFormularioEntidad.ClaseEntidad
        {
            get { return typeof(EntidadPersona); }
        }

        void PGIFormularioEntidad.EscribirDatosEnControles()
        {
            _Ficha.NombreCompleto = Persona.Persona.NombreCompleto;
            _Ficha.Email = Persona.Persona.Email;
            _Gestor.EscribirDatosEnControles();
        }

        void PGIFormularioEntidad.LeerDatosDeControles()
        {
            _Gestor.LeerDatosDeControles();
            Persona.Persona.NombreCompleto = _Ficha.NombreCompleto;
            Persona.Persona.Email = _Ficha.Email;
        }

        bool PGIFormularioEntidad.ValidarControles()
        {
            return _Gestor.ValidarCampos();
        }

        #endregion
    }
}
