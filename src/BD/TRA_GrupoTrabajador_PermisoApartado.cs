using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Permiso de un grupo de trabajadores sobre un apartado.
    /// </summary>
    [Table(Name = "dbo.TRA_GrupoTrabajador_PermisoApartado")]
    public class TRA_GrupoTrabajador_PermisoApartado
    {
        #region Columnas

        /// <summary>Identificador del permiso.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Grupo al que se concede.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDGrupoTrabajador { get; set; }

        /// <summary>Apartado.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDApartado { get; set; }

        /// <summary>Permiso concedido sobre el apartado.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDPermiso { get; set; }

        #endregion
    }
}
