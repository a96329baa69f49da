using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Usuario que inicia sesión en el cliente. La contraseña se guarda tal como la devuelve PGContraseña.Encriptar.
    /// </summary>
    [Table(Name = "dbo.PGT_Usuario")]
    public class PGT_Usuario
    {
        #region Campos Privados

        private EntitySet<PGT_Usuario_Perfil> _PGT_Usuario_Perfils = new EntitySet<PGT_Usuario_Perfil>();
        private EntitySet<TRA_Trabajador> _TRA_Trabajadors = new EntitySet<TRA_Trabajador>();

        #endregion

        #region Columnas

        /// <summary>Identificador del usuario.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Nombre de acceso.</summary>
        [Column(DbType = "NVarChar(50) NOT NULL", CanBeNull = false)]
        public string Login { get; set; }

        /// <summary>Contraseña cifrada con PGContraseña.Encriptar.</summary>
        [Column(DbType = "NVarChar(100) NOT NULL", CanBeNull = false)]
        public string Password { get; set; }

        /// <summary>Nombre visible del usuario.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Perfiles asignados al usuario.</summary>
        [Association(Name = "PGT_Usuario_PGT_Usuario_Perfil", Storage = "_PGT_Usuario_Perfils", ThisKey = "ID", OtherKey = "IDUsuario")]
        public EntitySet<PGT_Usuario_Perfil> PGT_Usuario_Perfils
        {
            get { return _PGT_Usuario_Perfils; }
            set { _PGT_Usuario_Perfils.Assign(value); }
        }

        /// <summary>Trabajadores vinculados al usuario.</summary>
        [Association(Name = "PGT_Usuario_TRA_Trabajador", Storage = "_TRA_Trabajadors", ThisKey = "ID", OtherKey = "IDUsuario")]
        public EntitySet<TRA_Trabajador> TRA_Trabajadors
        {
            get { return _TRA_Trabajadors; }
            set { _TRA_Trabajadors.Assign(value); }
        }

        #endregion
    }
}
