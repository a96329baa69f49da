using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Nota de voz grabada (fichero WAV).
    /// </summary>
    [Table(Name = "dbo.SBA_Audio")]
    public class SBA_Audio
    {
        #region Columnas

        /// <summary>Identificador del audio.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Contenido del fichero WAV.</summary>
        [Column(DbType = "VarBinary(MAX)", UpdateCheck = UpdateCheck.Never)]
        public Binary Stream { get; set; }

        #endregion
    }
}
