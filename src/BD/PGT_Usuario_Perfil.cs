using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Relación entre un usuario y uno de sus perfiles.
    /// </summary>
    [Table(Name = "dbo.PGT_Usuario_Perfil")]
    public class PGT_Usuario_Perfil
    {
        #region Columnas

        /// <summary>Identificador de la relación.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Usuario.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDUsuario { get; set; }

        /// <summary>Perfil del usuario.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDPerfil { get; set; }

        #endregion
    }
}
