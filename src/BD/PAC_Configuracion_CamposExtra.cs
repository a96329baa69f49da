using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Campo personalizado de clientes o trabajadores, buscable o mostrable en los buscadores.
    /// </summary>
    [Table(Name = "dbo.PAC_Configuracion_CamposExtra")]
    public class PAC_Configuracion_CamposExtra
    {
        #region Enumeraciones

        /// <summary>
        /// Tipos de campo personalizado; la columna Tipo guarda su cadena (DaCadenaEnum).
        /// </summary>
        public enum EnumTipoSistema
        {
            si_no,
            real,
            entero,
            fecha,
            fecha_hora,
            lista,
            cadena_1_linea
        }

        #endregion

        #region Columnas

        /// <summary>Identificador del campo.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Tabla a la que pertenece: CLI_Cliente o TRA_Trabajador.</summary>
        [Column(DbType = "NVarChar(50)")]
        public string Tabla { get; set; }

        /// <summary>Tipo del campo (cadena de EnumTipoSistema).</summary>
        [Column(DbType = "NVarChar(50)")]
        public string Tipo { get; set; }

        /// <summary>Columna de la tabla &lt;Tabla&gt;_CamposExtra que guarda el valor.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string NombreCampo { get; set; }

        /// <summary>Texto visible del campo.</summary>
        [Column(DbType = "NVarChar(100)")]
        public string Etiqueta { get; set; }

        /// <summary>Valores de una lista, uno por línea.</summary>
        [Column(DbType = "NVarChar(MAX)", UpdateCheck = UpdateCheck.Never)]
        public string Parametros { get; set; }

        /// <summary>Texto de ayuda.</summary>
        [Column(DbType = "NVarChar(250)")]
        public string Descripcion { get; set; }

        /// <summary>Se ofrece como criterio de búsqueda.</summary>
        [Column(DbType = "Bit")]
        public bool? CampoBusqueda { get; set; }

        /// <summary>Se ofrece como columna de resultados.</summary>
        [Column(DbType = "Bit")]
        public bool? CampoResultado { get; set; }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Cadena con que la columna Tipo guarda un tipo de campo.
        /// </summary>
        public static string DaCadenaEnum(EnumTipoSistema tipo)
        {
            return tipo.ToString();
        }

        #endregion
    }
}
