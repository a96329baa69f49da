using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Reflection;

namespace BD
{
    /// <summary>
    /// Contexto LINQ to SQL de la base de datos de PelveBex. Se conecta con la cadena
    /// BD.Properties.Settings.Default.ConexionBD y ofrece una tabla por cada tabla que usa la aplicación.
    /// </summary>
    public class BDDataContext : DataContext
    {
        #region Campos Privados

        private static readonly MappingSource _Mapeo = new AttributeMappingSource();

        #endregion

        #region Constructores

        /// <summary>
        /// Crea un contexto sobre la cadena de conexión de la configuración.
        /// </summary>
        public BDDataContext()
            : base(Properties.Settings.Default.ConexionBD, _Mapeo)
        {
        }

        #endregion

        #region Tablas

        /// <summary>Secciones.</summary>
        public Table<PGT_Seccion> PGT_Seccions { get { return GetTable<PGT_Seccion>(); } }
        /// <summary>Módulos.</summary>
        public Table<PGT_Modulo> PGT_Modulos { get { return GetTable<PGT_Modulo>(); } }
        /// <summary>Apartados de los módulos.</summary>
        public Table<PGT_Apartado> PGT_Apartados { get { return GetTable<PGT_Apartado>(); } }
        /// <summary>Vistas de los módulos.</summary>
        public Table<PGT_Vista> PGT_Vistas { get { return GetTable<PGT_Vista>(); } }
        /// <summary>Informes de las vistas.</summary>
        public Table<PGT_Informe> PGT_Informes { get { return GetTable<PGT_Informe>(); } }
        /// <summary>Usuarios.</summary>
        public Table<PGT_Usuario> PGT_Usuarios { get { return GetTable<PGT_Usuario>(); } }
        /// <summary>Perfiles de cada usuario.</summary>
        public Table<PGT_Usuario_Perfil> PGT_Usuario_Perfils { get { return GetTable<PGT_Usuario_Perfil>(); } }
        /// <summary>Perfiles.</summary>
        public Table<PGT_Perfil> PGT_Perfils { get { return GetTable<PGT_Perfil>(); } }
        /// <summary>Permisos de perfil sobre apartados.</summary>
        public Table<PGT_Permiso_Perfil_Apartado> PGT_Permiso_Perfil_Apartados { get { return GetTable<PGT_Permiso_Perfil_Apartado>(); } }
        /// <summary>Permisos de perfil sobre informes.</summary>
        public Table<PGT_Permiso_Perfil_Informe> PGT_Permiso_Perfil_Informes { get { return GetTable<PGT_Permiso_Perfil_Informe>(); } }
        /// <summary>Auditoría de acciones sobre entidades.</summary>
        public Table<PGT_AccionAuditoriaEntidad> PGT_AccionAuditoriaEntidads { get { return GetTable<PGT_AccionAuditoriaEntidad>(); } }
        /// <summary>Servicios del servidor.</summary>
        public Table<PGT_Servicio> PGT_Servicios { get { return GetTable<PGT_Servicio>(); } }
        /// <summary>Configuraciones serializadas.</summary>
        public Table<PGT_Configuracion> PGT_Configuracions { get { return GetTable<PGT_Configuracion>(); } }
        /// <summary>Licencias.</summary>
        public Table<PGT_Licencia> PGT_Licencias { get { return GetTable<PGT_Licencia>(); } }
        /// <summary>Personas.</summary>
        public Table<PAC_Persona> PAC_Personas { get { return GetTable<PAC_Persona>(); } }
        /// <summary>Campos personalizados de clientes y trabajadores.</summary>
        public Table<PAC_Configuracion_CamposExtra> PAC_Configuracion_CamposExtras { get { return GetTable<PAC_Configuracion_CamposExtra>(); } }
        /// <summary>Trabajadores.</summary>
        public Table<TRA_Trabajador> TRA_Trabajadors { get { return GetTable<TRA_Trabajador>(); } }
        /// <summary>Grupos de trabajadores.</summary>
        public Table<TRA_GrupoTrabajador> TRA_GrupoTrabajadors { get { return GetTable<TRA_GrupoTrabajador>(); } }
        /// <summary>Pertenencias de trabajadores a grupos.</summary>
        public Table<TRA_Trabajador_GrupoTrabajador> TRA_Trabajador_GrupoTrabajadors { get { return GetTable<TRA_Trabajador_GrupoTrabajador>(); } }
        /// <summary>Permisos de grupos sobre apartados.</summary>
        public Table<TRA_GrupoTrabajador_PermisoApartado> TRA_GrupoTrabajador_PermisoApartados { get { return GetTable<TRA_GrupoTrabajador_PermisoApartado>(); } }
        /// <summary>Tipos de trabajador.</summary>
        public Table<SBA_TipoTrabajador> SBA_TipoTrabajadors { get { return GetTable<SBA_TipoTrabajador>(); } }
        /// <summary>Notas de voz.</summary>
        public Table<SBA_Audio> SBA_Audios { get { return GetTable<SBA_Audio>(); } }
        /// <summary>Notas de voz de los disparos de aviso.</summary>
        public Table<SBA_Audio_DisparoAviso> SBA_Audio_DisparoAvisos { get { return GetTable<SBA_Audio_DisparoAviso>(); } }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Ejecuta una consulta SQL sobre la conexión del contexto y devuelve sus filas.
        /// </summary>
        /// <param name="consulta">Texto SQL de la consulta.</param>
        public DataTable EjecutarConsultaSQL(string consulta)
        {
            DbConnection conexion = Connection;
            bool abiertaAqui = conexion.State != ConnectionState.Open;
            if (abiertaAqui)
            {
                conexion.Open();
            }
            try
            {
                using (DbCommand comando = conexion.CreateCommand())
                {
                    comando.CommandText = consulta;
                    comando.Transaction = Transaction;
                    DataTable tabla = new DataTable();
                    using (DbDataReader lector = comando.ExecuteReader())
                    {
                        tabla.Load(lector);
                    }
                    return tabla;
                }
            }
            finally
            {
                if (abiertaAqui)
                {
                    conexion.Close();
                }
            }
        }

        /// <summary>
        /// Abre una conexión nueva con la base de datos. Quien la recibe la cierra.
        /// </summary>
        public static SqlConnection AsSQLConnection()
        {
            SqlConnection conexion = new SqlConnection(Properties.Settings.Default.ConexionBD);
            conexion.Open();
            return conexion;
        }

        /// <summary>
        /// Convierte una secuencia en una tabla con una columna por cada propiedad pública de T.
        /// </summary>
        /// <param name="nombre">Nombre de la tabla.</param>
        /// <param name="datos">Elementos, uno por fila.</param>
        public static DataTable LINQToDataTable<T>(string nombre, IEnumerable<T> datos)
        {
            DataTable tabla = new DataTable(nombre);
            PropertyInfo[] propiedades = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            List<PropertyInfo> columnas = new List<PropertyInfo>();
            foreach (PropertyInfo propiedad in propiedades)
            {
                if (!propiedad.CanRead || propiedad.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                Type tipo = Nullable.GetUnderlyingType(propiedad.PropertyType) ?? propiedad.PropertyType;
                tabla.Columns.Add(propiedad.Name, tipo);
                columnas.Add(propiedad);
            }

            if (datos != null)
            {
                foreach (T elemento in datos)
                {
                    DataRow fila = tabla.NewRow();
                    foreach (PropertyInfo propiedad in columnas)
                    {
                        fila[propiedad.Name] = propiedad.GetValue(elemento, null) ?? DBNull.Value;
                    }
                    tabla.Rows.Add(fila);
                }
            }
            return tabla;
        }

        #endregion
    }
}
