using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

namespace BD
{
    /// <summary>
    /// Trabajador: una persona vinculada a un usuario, con su tipo y sus grupos.
    /// </summary>
    [Table(Name = "dbo.TRA_Trabajador")]
    public class TRA_Trabajador
    {
        #region Campos Privados

        private EntityRef<SBA_TipoTrabajador> _SBA_TipoTrabajador;
        private EntitySet<TRA_Trabajador_GrupoTrabajador> _TRA_Trabajador_GrupoTrabajadors = new EntitySet<TRA_Trabajador_GrupoTrabajador>();

        #endregion

        #region Columnas

        /// <summary>Persona que es el trabajador (clave primaria y ajena a PAC_Persona).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int IDPersona { get; set; }

        /// <summary>Usuario con el que el trabajador inicia sesión.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDUsuario { get; set; }

        /// <summary>Tipo de trabajador.</summary>
        [Column(DbType = "Int")]
        public int? IDTipoTrabajador { get; set; }

        /// <summary>Supervisor de su centro.</summary>
        [Column(DbType = "Bit NOT NULL")]
        public bool EsSupervisorLocal { get; set; }

        /// <summary>Supervisor de todos los centros.</summary>
        [Column(DbType = "Bit NOT NULL")]
        public bool EsSupervisorGlobal { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Tipo de trabajador.</summary>
        [Association(Name = "SBA_TipoTrabajador_TRA_Trabajador", Storage = "_SBA_TipoTrabajador", ThisKey = "IDTipoTrabajador", OtherKey = "ID", IsForeignKey = true)]
        public SBA_TipoTrabajador SBA_TipoTrabajador
        {
            get { return _SBA_TipoTrabajador.Entity; }
            set { _SBA_TipoTrabajador.Entity = value; }
        }

        /// <summary>Pertenencias del trabajador a grupos.</summary>
        [Association(Name = "TRA_Trabajador_TRA_Trabajador_GrupoTrabajador", Storage = "_TRA_Trabajador_GrupoTrabajadors", ThisKey = "IDPersona", OtherKey = "IDTrabajador")]
        public EntitySet<TRA_Trabajador_GrupoTrabajador> TRA_Trabajador_GrupoTrabajadors
        {
            get { return _TRA_Trabajador_GrupoTrabajadors; }
            set { _TRA_Trabajador_GrupoTrabajadors.Assign(value); }
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Grupos a los que pertenece el trabajador.
        /// </summary>
        public List<TRA_GrupoTrabajador> ListaGruposTrabajadores
        {
            get { return TRA_Trabajador_GrupoTrabajadors.Select(g => g.TRA_GrupoTrabajador).Where(g => g != null).ToList(); }
        }

        /// <summary>
        /// Tipo del trabajador, o null si no tiene.
        /// </summary>
        public SBA_TipoTrabajador GetTipoTrabajador()
        {
            return SBA_TipoTrabajador;
        }

        #endregion
    }
}
