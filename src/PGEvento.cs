using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Xml.Schema;

namespace PelveBex
{
    /// <summary>
    /// Clase base para definir eventos que envía un servicio.
    /// Cada evento define los datos que envía.
    /// </summary>
    [Guid("636DA01F-9ABD-4F9F-80C7-02AF85CE22B8")]
    public abstract class PGEvento : PGObjetoSerializableXML
    {
        /// <summary>
        /// Short XML element names such as _D and _F keep serialized events small; renaming them
        /// breaks compatibility with events already serialized.
        /// </summary>
        string _Descripcion = "";
        /// <summary>
        /// Set when the object is built, including during deserialization, before the stored value
        /// overwrites it.
        /// </summary>
        DateTime _FechaCreacion = DateTime.Now;
        byte _Prioridad;
        int _IDServicioOrigen;
        string _ServicioOrigen = "";


        /// <summary>
        /// Descripción textual del evento.
        /// </summary>
        [XmlElement("_D"), Category("Propiedades de PGEvento")]
        public string Descripcion
        {
            get { return _Descripcion; }
            set { _Descripcion = value; }
        }
        /// <summary>
        /// Fecha de creación del evento.
        /// </summary>
        [XmlElement("_F"), Category("Propiedades de PGEvento")]
        public DateTime FechaCreacion
        {
            get { return _FechaCreacion; }
            set { _FechaCreacion = value; }
        }
        /// <summary>
        /// Nombre del evento, se cargará el nombre de la clase.
        /// </summary>
        [XmlElement("_N"), Category("Propiedades de PGEvento")]
        public string NombreEvento
        {
            // Read-only, so XmlSerializer writes it but never reads it back; the value always
            // comes from the runtime type.
            get { return GetType().Name; }
        }

        /// <summary>
        /// A new GUID is made for each instance; the setter lets deserialization restore the
        /// sender's identifier.
        /// </summary>
        Guid _GUID = Guid.NewGuid();

        /// <summary>
        /// Identificador único del evento. Se asigna automáticamente en la creación.
        /// </summary>
        [XmlElement("_ID"), Category("Propiedades de PGEvento")]
        public Guid GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        /// <summary>
        /// Prioridad del evento al procesarlo.
        /// </summary>
        [XmlElement("_P"), Category("Propiedades de PGEvento")]
        public byte Prioridad
        {
            get { return _Prioridad; }
            set { _Prioridad = value; }
        }

        /// <summary>
        /// Identificador del servicio que origina el evento. No aparece en el property grid, se usa internamente.
        /// </summary>
        [Browsable(false)]
        public int IDServicioOrigen
        {
            get { return _IDServicioOrigen; }
            set { _IDServicioOrigen = value; }
        }

        /// <summary>
        /// Nombre del servicio que origina el evento. No aparece en el property grid, se usa internamente.
        /// </summary>
        [Browsable(false)]
        public string ServicioOrigen
        {
            get { return _ServicioOrigen; }
            set { _ServicioOrigen = value; }
        }

        /// <summary>
        /// Nombre del evento.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return NombreEvento;
        }
    }
}
