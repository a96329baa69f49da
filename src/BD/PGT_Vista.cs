using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Vista de un módulo de la que cuelgan informes.
    /// </summary>
    [Table(Name = "dbo.PGT_Vista")]
    public class PGT_Vista
    {
        #region Campos Privados

        private EntitySet<PGT_Informe> _PGT_Informes = new EntitySet<PGT_Informe>();

        #endregion

        #region Columnas

        /// <summary>Identificador de la vista (fijado por la aplicación).</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Módulo al que pertenece la vista.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDModulo { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Informes de la vista.</summary>
        [Association(Name = "PGT_Vista_PGT_Informe", Storage = "_PGT_Informes", ThisKey = "ID", OtherKey = "IDVista")]
        public EntitySet<PGT_Informe> PGT_Informes
        {
            get { return _PGT_Informes; }
            set { _PGT_Informes.Assign(value); }
        }

        #endregion
    }
}
