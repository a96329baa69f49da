/*
 * Maps one row of a worker's membership in a group, linking the worker by IDTrabajador and
 * reaching the group row through IDGrupoTrabajador.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Pertenencia de un trabajador a un grupo.
    /// </summary>
    [Table(Name = "dbo.TRA_Trabajador_GrupoTrabajador")]
    public class TRA_Trabajador_GrupoTrabajador
    {
        #region Campos Privados

        /// <summary>
        /// Holds the group loaded through IDGrupoTrabajador, fetched on first read when the row
        /// comes from a DataContext.
        /// </summary>
        private EntityRef<TRA_GrupoTrabajador> _TRA_GrupoTrabajador;

        #endregion

        #region Columnas

        /// <summary>Identificador de la pertenencia.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Trabajador (IDPersona).</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDTrabajador { get; set; }

        /// <summary>Grupo.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDGrupoTrabajador { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Grupo.</summary>
        [Association(Name = "TRA_GrupoTrabajador_TRA_Trabajador_GrupoTrabajador", Storage = "_TRA_GrupoTrabajador", ThisKey = "IDGrupoTrabajador", OtherKey = "ID", IsForeignKey = true)]
        public TRA_GrupoTrabajador TRA_GrupoTrabajador
        {
            // Gives null when no group matches; TRA_Trabajador.ListaGruposTrabajadores drops those
            // nulls.
            get { return _TRA_GrupoTrabajador.Entity; }
            // Only the reference changes; unlike SBA_Audio_DisparoAviso.SBA_Audio,
            // IDGrupoTrabajador is not updated here.
            set { _TRA_GrupoTrabajador.Entity = value; }
        }

        #endregion
    }
}
