using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Apartado (ventana o función) de un módulo; los permisos de perfil se dan por apartado.
    /// </summary>
    [Table(Name = "dbo.PGT_Apartado")]
    public class PGT_Apartado
    {
        #region Columnas

        /// <summary>Identificador del apartado (fijado por la aplicación).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre visible del apartado.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        /// <summary>Módulo al que pertenece el apartado.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDModulo { get; set; }

        #endregion
    }
}
