/*
 * Links a search result to an entity: which field holds the ID, which holds the display text, and
 * which .NET type the entity is. The type is stored as "FullName,AssemblyName" text through
 * NombreClase, so it can be saved and restored when the Type itself is not serialized.
 */
using System;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;

namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public struct PGLinkEntidad
    {
        private string _CampoID;
        private string _CampoTexto;
        private System.Type _ClaseEntidad;

        public string CampoID
        {
            get
            {
                return _CampoID;
            }
            set
            {
                _CampoID = value;
            }
        }

        public string CampoTexto
        {
            get
            {
                return _CampoTexto;
            }
            set
            {
                _CampoTexto = value;
            }
        }

        /// <summary>
        /// System.Type cannot be XML-serialized; NombreClase carries it instead.
        /// </summary>
        [XmlIgnore]
        public System.Type ClaseEntidad
        {
            get
            {
                return _ClaseEntidad;
            }
            set
            {
                _ClaseEntidad = value;
            }
        }

        public string NombreClase
        {
            get
            {
                if (ClaseEntidad == null) return "";
                return _ClaseEntidad.FullName + "," + _ClaseEntidad.Assembly.GetName().Name;
            }
            set
            {
                // Null or empty clears the type. GetType with false returns null for a name it
                // cannot resolve, so an unknown class name leaves ClaseEntidad null instead of
                // throwing.
                if (value == "" || value == null)
                {
                    _ClaseEntidad = null;
                    return;
                }
                _ClaseEntidad = System.Type.GetType(value, false);
            }
        }

        public PGLinkEntidad(string campoID, string campoTexto, System.Type claseEntidad)
        {
            _CampoID = campoID;
            _CampoTexto = campoTexto;
            _ClaseEntidad = claseEntidad;
        }

        public PGLinkEntidad(string campoID, string campoTexto, string claseEntidad)
        {
            _CampoID = campoID;
            _CampoTexto = campoTexto;
            // A struct constructor must assign every field before it may call a property setter,
            // so the field is cleared first and NombreClase then resolves the name.
            _ClaseEntidad = null;

            NombreClase = claseEntidad;
        }
    }
}
