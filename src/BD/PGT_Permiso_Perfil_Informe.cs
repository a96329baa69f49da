using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Permiso de un perfil sobre un informe.
    /// </summary>
    [Table(Name = "dbo.PGT_Permiso_Perfil_Informe")]
    public class PGT_Permiso_Perfil_Informe
    {
        #region Columnas

        /// <summary>Identificador del permiso.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Perfil al que se concede.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDPerfil { get; set; }

        /// <summary>Informe permitido.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDInforme { get; set; }

        #endregion
    }
}
