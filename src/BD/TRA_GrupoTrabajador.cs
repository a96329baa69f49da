using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace BD
{
    /// <summary>
    /// Grupo de trabajadores con permisos sobre apartados.
    /// </summary>
    [Table(Name = "dbo.TRA_GrupoTrabajador")]
    public class TRA_GrupoTrabajador
    {
        #region Campos Privados

        private EntitySet<TRA_GrupoTrabajador_PermisoApartado> _TRA_GrupoTrabajador_PermisoApartados = new EntitySet<TRA_GrupoTrabajador_PermisoApartado>();

        #endregion

        #region Columnas

        /// <summary>Identificador del grupo.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Nombre del grupo.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Permisos del grupo sobre apartados.</summary>
        [Association(Name = "TRA_GrupoTrabajador_TRA_GrupoTrabajador_PermisoApartado", Storage = "_TRA_GrupoTrabajador_PermisoApartados", ThisKey = "ID", OtherKey = "IDGrupoTrabajador")]
        public EntitySet<TRA_GrupoTrabajador_PermisoApartado> TRA_GrupoTrabajador_PermisoApartados
        {
            get { return _TRA_GrupoTrabajador_PermisoApartados; }
            set { _TRA_GrupoTrabajador_PermisoApartados.Assign(value); }
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Busca el permiso del grupo sobre un apartado con un nivel de permiso dado.
        /// </summary>
        /// <param name="idApartado">Apartado.</param>
        /// <param name="idPermiso">Permiso buscado sobre el apartado.</param>
        /// <returns>El permiso, o null si el grupo no lo tiene.</returns>
        public TRA_GrupoTrabajador_PermisoApartado BuscarPermisoApartado(int idApartado, int idPermiso)
        {
            return TRA_GrupoTrabajador_PermisoApartados.FirstOrDefault(p => p.IDApartado == idApartado && p.IDPermiso == idPermiso);
        }

        #endregion
    }
}
