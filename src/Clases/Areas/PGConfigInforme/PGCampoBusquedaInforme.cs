/*
 * Describes one field offered in a custom report search window: the database column, its title,
 * the values to search for, the operator (Contiene unless set otherwise) and display flags. The
 * class is serializable to XML. Both value-taking constructors turn a single value or any IList
 * into a fresh List<object>, so Valores always ends up as a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

// CLASE QUE DEFINE UN CAMPO A MOSTRAR EN LA VENTANA DE BÚSQUEDA PERSONALIZADA
namespace PelveBex.Clases.Areas.PGConfigInforme
{
    /// <summary>
    /// The XmlInclude attributes let XmlSerializer write and read PGRangoFecha and
    /// TipoRangoEspecial instances stored in the untyped Valores list.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(PGRangoFecha))]
    [XmlInclude(typeof(PGConfigInforme.TipoRangoEspecial))]
    public class PGCampoBusquedaInforme
    {
        /// <summary>
        /// _Campo starts as an empty string, while _Titulo and _Valores start null and stay null
        /// until something assigns them.
        /// </summary>
        private string _Campo = "";
        private string _Titulo;
        private List<object> _Valores;
        private bool _Configurable = true;
        private bool _Obligatorio = false;
        private bool _Mostrar = false;
        private bool _Personalizado = false;
        /// <summary>
        /// This default operator survives only when the parameterless constructor is used; the
        /// other constructors overwrite it.
        /// </summary>
        private Areas.PGBuscador.PGCampoBusqueda.TipoOperadorCampoBusqueda _Operador = PGBuscador.PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene;

        public string Campo
        {
            get
            {
                return _Campo;
            }
            set
            {
                _Campo = value;
            }
        }
        public bool Configurable
        {
            get
            {
                return _Configurable;
            }
            set
            {
                _Configurable = value;
            }
        }
        public List<object> Valores
        {
            get
            {
                return _Valores;
            }
            set
            {
                _Valores = value;
            }
        }
        public PGBuscador.PGCampoBusqueda.TipoOperadorCampoBusqueda Operador
        {
            get
            {
                return _Operador;
            }
            set
            {
                _Operador = value;
            }
        }
        public string Titulo
        {
            get
            {
                return _Titulo;
            }
            set
            {
                _Titulo = value;
            }
        }

        /// <summary>
        /// Browsable(false) hides Obligatorio and Mostrar from property-grid editors, but
        /// XmlSerializer still writes them because they are public read/write properties.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Obligatorio
        {
            get
            {
                return _Obligatorio;
            }
            set
            {
                _Obligatorio = value;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public bool Mostrar
        {
            get
            {
                return _Mostrar;
            }
            set
            {
                _Mostrar = value;
            }
        }
        public bool Personalizado
        {
            get
            {
                return _Personalizado;
            }
            set
            {
                _Personalizado = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; an object built this way has a
        /// null Valores.
        /// </summary>
        public PGCampoBusquedaInforme()
        { }
        /// <summary>
        /// Inicializa una nueva instancia de esta clase.
        /// </summary>
        /// <param name="campo">Campo de la BD.</param>
        /// <param name="operador">Operador de la búsqueda.</param>
        /// <param name="valor">Valor o valores que se quieren buscar.</param>
        public PGCampoBusquedaInforme(string campo, PelveBex.Clases.Areas.PGBuscador.PGCampoBusqueda.TipoOperadorCampoBusqueda operador, object valor, bool configurable)
        {
            Campo = campo;
            Operador = operador;
            // This overload always makes the field optional; Mostrar and Personalizado keep their
            // false defaults.
            Obligatorio = false;
            Configurable = configurable;
            // An IList is copied element by element, so later changes to the caller's list do not
            // reach Valores; an int[] {1, 2} gives two boxed ints. A string is not an IList, so
            // "abc" becomes one element, and a null valor gives a one-element list holding null.
            if (valor is IList)
                Valores = new List<object>(((IList)valor).Cast<object>());
            else
                Valores = new List<object>() { valor };
        }

        public PGCampoBusquedaInforme(string campo, PelveBex.Clases.Areas.PGBuscador.PGCampoBusqueda.TipoOperadorCampoBusqueda operador, object valor, bool configurable, bool obligatorio)
        {
            Campo = campo;
            Operador = operador;
            // This overload works like the one above, except that Obligatorio comes from the
            // argument.
            Obligatorio = obligatorio;
            Configurable = configurable;
            if (valor is IList)
                Valores = new List<object>(((IList)valor).Cast<object>());
            else
                Valores = new List<object>() { valor };
        }
    }
}
