using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Módulo de la aplicación; la licencia enumera los módulos por su ID.
    /// </summary>
    [Table(Name = "dbo.PGT_Modulo")]
    public class PGT_Modulo
    {
        #region Campos Privados

        private EntityRef<PGT_Seccion> _PGT_Seccion;
        private EntitySet<PGT_Apartado> _PGT_Apartados = new EntitySet<PGT_Apartado>();
        private EntitySet<PGT_Vista> _PGT_Vistas = new EntitySet<PGT_Vista>();

        #endregion

        #region Columnas

        /// <summary>Identificador del módulo (fijado por la aplicación).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre visible del módulo.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        /// <summary>Sección a la que pertenece el módulo.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDSeccion { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Sección a la que pertenece el módulo.</summary>
        [Association(Name = "PGT_Seccion_PGT_Modulo", Storage = "_PGT_Seccion", ThisKey = "IDSeccion", OtherKey = "ID", IsForeignKey = true)]
        public PGT_Seccion PGT_Seccion
        {
            get { return _PGT_Seccion.Entity; }
            set { _PGT_Seccion.Entity = value; }
        }

        /// <summary>Apartados del módulo.</summary>
        [Association(Name = "PGT_Modulo_PGT_Apartado", Storage = "_PGT_Apartados", ThisKey = "ID", OtherKey = "IDModulo")]
        public EntitySet<PGT_Apartado> PGT_Apartados
        {
            get { return _PGT_Apartados; }
            set { _PGT_Apartados.Assign(value); }
        }

        /// <summary>Vistas (orígenes de informes) del módulo.</summary>
        [Association(Name = "PGT_Modulo_PGT_Vista", Storage = "_PGT_Vistas", ThisKey = "ID", OtherKey = "IDModulo")]
        public EntitySet<PGT_Vista> PGT_Vistas
        {
            get { return _PGT_Vistas; }
            set { _PGT_Vistas.Assign(value); }
        }

        #endregion
    }
}
