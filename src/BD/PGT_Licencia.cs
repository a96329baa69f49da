using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Licencia del sistema, firmada, y la MAC del equipo en que se validó.
    /// </summary>
    [Table(Name = "dbo.PGT_Licencia")]
    public class PGT_Licencia
    {
        #region Columnas

        /// <summary>Identificador de la licencia.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Texto de la licencia (de tipo texto para que quepa todo el XML firmado).</summary>
        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Configuracion { get; set; }

        /// <summary>MAC del equipo en que se validó la licencia.</summary>
        [Column(DbType = "NVarChar(50)")]
        public string MAC { get; set; }

        #endregion
    }
}
