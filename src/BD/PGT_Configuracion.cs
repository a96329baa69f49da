using System.Data.Linq.Mapping;
using System.Xml.Linq;

namespace BD
{
    /// <summary>
    /// Configuración serializada en XML; la fila 1 guarda la configuración del núcleo.
    /// </summary>
    [Table(Name = "dbo.PGT_Configuracion")]
    public class PGT_Configuracion
    {
        #region Columnas

        /// <summary>Identificador de la configuración (1 = núcleo; no es de identidad).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Configuración serializada.</summary>
        [Column(DbType = "Xml", UpdateCheck = UpdateCheck.Never)]
        public XElement Configuracion { get; set; }

        #endregion
    }
}
