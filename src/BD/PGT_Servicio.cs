using System.Data.Linq.Mapping;
using System.Xml.Linq;

namespace BD
{
    /// <summary>
    /// Servicio del servidor: si estaba activo y su configuración (XML).
    /// </summary>
    [Table(Name = "dbo.PGT_Servicio")]
    public class PGT_Servicio
    {
        #region Columnas

        /// <summary>Identificador del servicio (el IDServicio de su clase; no es de identidad).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre del servicio.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        /// <summary>Indica si el servicio se arranca al iniciar el servidor.</summary>
        [Column(DbType = "Bit NOT NULL")]
        public bool Activo { get; set; }

        /// <summary>Configuración serializada del servicio.</summary>
        [Column(DbType = "Xml", UpdateCheck = UpdateCheck.Never)]
        public XElement Configuracion { get; set; }

        #endregion
    }
}
