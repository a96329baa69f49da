using System;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Registro de auditoría de una acción sobre una entidad (1 ver, 2 guardar, 3 eliminar).
    /// </summary>
    [Table(Name = "dbo.PGT_AccionAuditoriaEntidad")]
    public class PGT_AccionAuditoriaEntidad
    {
        #region Columnas

        /// <summary>Identificador del registro.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Apartado desde el que se hizo la acción.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDApartado { get; set; }

        /// <summary>Identificador de la entidad afectada.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDEntidad { get; set; }

        /// <summary>Tipo de acción: 1 ver, 2 guardar, 3 eliminar.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDTipoAccionEntidad { get; set; }

        /// <summary>Usuario que hizo la acción.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDUsuario { get; set; }

        /// <summary>Momento de la acción.</summary>
        [Column(DbType = "DateTime NOT NULL")]
        public DateTime Fecha { get; set; }

        /// <summary>Descripción de la entidad afectada.</summary>
        [Column(DbType = "NVarChar(250)")]
        public string Entidad { get; set; }

        #endregion
    }
}
