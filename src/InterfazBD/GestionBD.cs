using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Aplicacion.InterfazBD;

namespace InterfazBD
{
    /// <summary>
    /// Gestión de la base de datos: su tipo y su versión de esquema, guardados en la tabla
    /// PGT_InfoBD, y la aplicación de los scripts de esquema incluidos que le falten.
    /// </summary>
    public static class GestionBD
    {
        #region Métodos Públicos

        /// <summary>
        /// Lee el tipo de la base de datos configurada (columna PGT_InfoBD.TipoBD).
        /// </summary>
        /// <returns>El tipo, o null si la base de datos no lo guarda.</returns>
        public static string LeerTipoBD()
        {
            using (SqlConnection conexion = new SqlConnection(BD.Properties.Settings.Default.ConexionBD))
            using (SqlCommand comando = new SqlCommand("SELECT TOP 1 TipoBD FROM PGT_InfoBD ORDER BY ID", conexion))
            {
                conexion.Open();
                object tipo = comando.ExecuteScalar();
                return tipo == null || tipo == DBNull.Value ? null : tipo.ToString().Trim();
            }
        }

        /// <summary>
        /// Separa una cadena de conexión en servidor, base de datos, usuario y clave.
        /// </summary>
        public static void ObtenerParametrosConexionDeCadena(string cadenaConexion, out string servidor, out string baseDatos, out string usuario, out string clave)
        {
            SqlConnectionStringBuilder partes = new SqlConnectionStringBuilder(cadenaConexion);
            servidor = partes.DataSource;
            baseDatos = partes.InitialCatalog;
            usuario = partes.UserID;
            clave = partes.Password;
        }

        /// <summary>
        /// Indica si hay scripts de esquema incluidos de versión mayor que la de la base de datos.
        /// </summary>
        public static bool HayActualizacionesBDDisponibles(string servidor, string baseDatos, string usuario, string clave)
        {
            using (SqlConnection conexion = Conectar(servidor, baseDatos, usuario, clave))
            {
                int version = LeerVersionBD(conexion);
                return ScriptBD.ScriptsIncluidos().Any(s => s.Version > version);
            }
        }

        /// <summary>
        /// Aplica en orden los scripts de esquema que faltan a la base de datos y anota cada versión
        /// aplicada. Se detiene en el primer error.
        /// </summary>
        /// <param name="resultado">Por cada versión intentada, las líneas de su resultado.</param>
        /// <returns>true si se aplicaron todos los scripts que faltaban.</returns>
        public static bool ActualizarBD(string servidor, string baseDatos, string usuario, string clave, out Dictionary<int, List<string>> resultado)
        {
            resultado = new Dictionary<int, List<string>>();
            using (SqlConnection conexion = Conectar(servidor, baseDatos, usuario, clave))
            {
                int versionActual = LeerVersionBD(conexion);
                foreach (ScriptBD script in ScriptBD.ScriptsIncluidos().Where(s => s.Version > versionActual))
                {
                    List<string> lineas = new List<string>();
                    resultado[script.Version] = lineas;
                    int lotes = 0;
                    try
                    {
                        foreach (string lote in script.Lotes())
                        {
                            using (SqlCommand comando = new SqlCommand(lote, conexion))
                            {
                                comando.CommandTimeout = 0;
                                comando.ExecuteNonQuery();
                            }
                            lotes++;
                        }
                        using (SqlCommand comando = new SqlCommand("UPDATE PGT_InfoBD SET Version = @Version", conexion))
                        {
                            comando.Parameters.AddWithValue("@Version", script.Version);
                            comando.ExecuteNonQuery();
                        }
                        lineas.Add(string.Format("{0}: {1} lotes ejecutados", script.Nombre, lotes));
                    }
                    catch (Exception ex)
                    {
                        lineas.Add(string.Format("{0}: error en el lote {1}: {2}", script.Nombre, lotes + 1, ex.Message));
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Abre una conexión con los parámetros dados.
        /// </summary>
        private static SqlConnection Conectar(string servidor, string baseDatos, string usuario, string clave)
        {
            SqlConnectionStringBuilder partes = new SqlConnectionStringBuilder();
            partes.DataSource = servidor;
            partes.InitialCatalog = baseDatos;
            partes.UserID = usuario;
            partes.Password = clave;
            partes.Pooling = false;
            SqlConnection conexion = new SqlConnection(partes.ConnectionString);
            conexion.Open();
            return conexion;
        }

        /// <summary>
        /// Versión de esquema de la base de datos; 0 si aún no tiene la tabla PGT_InfoBD (vacía).
        /// </summary>
        private static int LeerVersionBD(SqlConnection conexion)
        {
            try
            {
                using (SqlCommand comando = new SqlCommand("SELECT MAX(Version) FROM PGT_InfoBD", conexion))
                {
                    object version = comando.ExecuteScalar();
                    return version == null || version == DBNull.Value ? 0 : Convert.ToInt32(version);
                }
            }
            catch (SqlException ex)
            {
                // 208: nombre de objeto no válido (la tabla no existe todavía).
                if (ex.Number == 208 || ex.Message.IndexOf("PGT_InfoBD", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return 0;
                }
                throw;
            }
        }

        #endregion
    }
}
