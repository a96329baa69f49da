using System.Configuration;

namespace BD.Properties
{
    /// <summary>
    /// Configuración de la capa de datos. La cadena de conexión se lee de la sección
    /// connectionStrings del app.config del programa (nombre "BD.Properties.Settings.ConexionBD");
    /// si no está, se usa el valor por defecto, que apunta al servidor SQL local.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        #region Campos Privados

        private static readonly Settings _Default = (Settings)Synchronized(new Settings());

        #endregion

        #region Propiedades

        /// <summary>
        /// Instancia única de la configuración.
        /// </summary>
        public static Settings Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// Cadena de conexión con la base de datos SQL Server.
        /// </summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.ConnectionString)]
        [DefaultSettingValue("Data Source=127.0.0.1,14330;Initial Catalog=PelveBex;User ID=pelvebex;Password=pelvebex;Pooling=false")]
        public string ConexionBD
        {
            get
            {
                // La sección connectionStrings del programa manda; el proveedor de configuración de
                // Mono no la lee por sí mismo.
                ConnectionStringSettings cadena = ConfigurationManager.ConnectionStrings["BD.Properties.Settings.ConexionBD"];
                if (cadena != null && !string.IsNullOrEmpty(cadena.ConnectionString))
                    return cadena.ConnectionString;
                return (string)this["ConexionBD"];
            }
        }

        #endregion
    }
}
