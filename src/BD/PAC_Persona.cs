using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Persona (trabajador, cliente…) con sus datos de contacto.
    /// </summary>
    [Table(Name = "dbo.PAC_Persona")]
    public class PAC_Persona
    {
        #region Campos Privados

        private EntityRef<TRA_Trabajador> _TRA_Trabajador;

        #endregion

        #region Columnas

        /// <summary>Identificador de la persona.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Nombre y apellidos.</summary>
        [Column(DbType = "NVarChar(250)")]
        public string NombreCompleto { get; set; }

        /// <summary>Correo electrónico.</summary>
        [Column(DbType = "NVarChar(250)")]
        public string Email { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Trabajador que es esta persona, o null si no lo es.</summary>
        [Association(Name = "PAC_Persona_TRA_Trabajador", Storage = "_TRA_Trabajador", ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true, IsForeignKey = false)]
        public TRA_Trabajador TRA_Trabajador
        {
            get { return _TRA_Trabajador.Entity; }
            set { _TRA_Trabajador.Entity = value; }
        }

        #endregion
    }
}
