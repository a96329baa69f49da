using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Tipo de trabajador; los tipos del sistema tienen los ID de EnumTipoSistema.
    /// </summary>
    [Table(Name = "dbo.SBA_TipoTrabajador")]
    public class SBA_TipoTrabajador
    {
        #region Enumeraciones

        /// <summary>
        /// Tipos de trabajador que define el sistema (el valor es el ID de la fila).
        /// </summary>
        public enum EnumTipoSistema
        {
            Trabajador = 1,
            Supervisor = 2,
            Administrativo = 3
        }

        #endregion

        #region Columnas

        /// <summary>Identificador del tipo.</summary>
        [Column(IsPrimaryKey = true, DbType = "Int NOT NULL")]
        public int ID { get; set; }

        /// <summary>Nombre del tipo.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Nombre { get; set; }

        #endregion
    }
}
