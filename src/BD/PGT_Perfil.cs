using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Perfil de usuario. El perfil con ID -1 (PGSesion.IDPerfilAdministrador) es el de administrador.
    /// </summary>
    [Table(Name = "dbo.PGT_Perfil")]
    public class PGT_Perfil
    {
        #region Columnas

        /// <summary>Identificador del perfil (no es de identidad: el administrador es el -1).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre visible del perfil.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        #endregion
    }
}
