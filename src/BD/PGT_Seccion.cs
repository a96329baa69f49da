using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Sección de la aplicación: agrupa módulos en la página de inicio.
    /// </summary>
    [Table(Name = "dbo.PGT_Seccion")]
    public class PGT_Seccion
    {
        #region Columnas

        /// <summary>Identificador de la sección (fijado por la aplicación).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre visible de la sección.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        #endregion
    }
}
