using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Informe guardado de una vista.
    /// </summary>
    [Table(Name = "dbo.PGT_Informe")]
    public class PGT_Informe
    {
        #region Columnas

        /// <summary>Identificador del informe.</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre visible del informe.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        /// <summary>Vista a la que pertenece el informe.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDVista { get; set; }

        #endregion
    }
}
