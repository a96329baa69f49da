using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Permiso de un perfil sobre un apartado.
    /// </summary>
    [Table(Name = "dbo.PGT_Permiso_Perfil_Apartado")]
    public class PGT_Permiso_Perfil_Apartado
    {
        #region Columnas

        /// <summary>Identificador del permiso.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Perfil al que se concede.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDPerfil { get; set; }

        /// <summary>Apartado permitido.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDApartado { get; set; }

        #endregion
    }
}
