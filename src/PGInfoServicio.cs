using System.Xml.Serialization;
using System.Drawing;
using BD;

namespace PelveBex
{
    /// <summary>
    /// Informacion De un servicio, la clase de esta forma es utilizada para transmitir
    /// entre el servidor, las aplicaciones y los clientes
    /// </summary>
    public class PGInfoServicio
    {
        public int IDServicio { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string NombreClaseConfiguracion { get; set; }

        /// <summary>
        /// Bitmap is not XML-serialized, so Imagen arrives null wherever this object is rebuilt
        /// from XML.
        /// </summary>
        [XmlIgnore]
        public Bitmap Imagen { get; set; }
        
        public PGServicio.TipoEstadoServicio Estado { get; set; }
    }
}
