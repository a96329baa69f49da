using System;
using System.Collections.Generic;
using System.Linq;
using BD;
using System.Data.Linq;

namespace PelveBex.Clases.Areas.PGSesion
{
    /// <summary>
    /// Clase para gestionar los inicions de sesión de los usuarios del sistema.
    /// </summary>
    public class PGSesion
    {
        /// <summary>
        /// ID delevado para el perfil dde administrador.
        /// </summary>
        public const int IDPerfilAdministrador = -1;


        internal int? _IDPCCliente = 0; //controlará el identificador en caso de ser un cliente 
        internal string _Login = "";
        internal string _Nombre = "";
        internal List<PerfilUsuario> _Perfiles = new List<PerfilUsuario>();
        internal List<PGSeccion> _Secciones = new List<PGSeccion>();
        internal List<PGModulo> _Modulos = new List<PGModulo>();
        internal List<PGApartado> _Apartados = new List<PGApartado>();
        internal Dictionary<PGApartado, PGPermisoApartado> _PermisoApartado = new Dictionary<PGApartado, PGPermisoApartado>();
        internal Dictionary<PGModulo, List<PGAccionApartado>> _AccionesApartado = new Dictionary<PGModulo, List<PGAccionApartado>>();
        internal List<int> _Informes = new List<int>();
        internal bool _LicenciaPortalWeb;
        internal bool _LimiteLectoresHuellaPresencia;
        internal bool _PermisosEspeciales; //PermisoEspecial del área Migraciones, no se puede almacenar en el perfíl. 
        internal List<int> _ApartadosAuditables = new List<int>();

        internal List<InfoSeccion> _InfoSecciones = new List<InfoSeccion>();
        public List<InfoSeccion> InfoSecciones
        {
            
            get { return _InfoSecciones; }
            set { _InfoSecciones = value; }
        }

        internal int _IDUsuario;
        internal int? _IDTrabajador;
        internal BD.SBA_TipoTrabajador.EnumTipoSistema? _IDTipoTrabajador;

        /// <summary>
        /// Identificador del usuario que está utilizando la aplicación.
        /// </summary>
        public int IDUsuario
        {
            get
            {
                return _IDUsuario;
            }
        }
        /// <summary>
        /// Identificador del trabajador que está utilizando la aplicación.
        /// </summary>
        public int? IDTrabajador
        {
            get
            {
                return _IDTrabajador;
            }
        }
        /// <summary>
        /// Identificador del tipo de trabajador que está utilizando la aplicación.
        /// </summary>
        public BD.SBA_TipoTrabajador.EnumTipoSistema? IDTipoTrabajador
        {
            get
            {
                return _IDTipoTrabajador;
            }
        }

        /// <summary>
        /// Indica si el usuario logueado en la aplicación es supervisor local o no
        /// </summary>
        public bool EsSupervisorLocal
        {
            get;
            internal set;
        }
        /// <summary>
        /// Indica si el usuario logueado en la aplicación es supervisor global o no
        /// </summary>
        public bool EsSupervisorGlobal
        {
            get;
            internal set;
        }

        /// <summary>
        /// Identificador del cliente.
        /// </summary>
        public int? IDPCCliente
        {
            get
            {
                return _IDPCCliente;
            }
        }
        /// <summary>
        /// Login del usuario con el que se ha iniciado la sesión.
        /// </summary>
        public string Login
        {
            get
            {
                return _Login;
            }
        }
        /// <summary>
        /// Nombre del usuario con el que se ha iniciado la sesión.
        /// </summary>
        public string Nombre
        {
            get
            {
                return _Nombre;
            }
        }
        /// <summary>
        /// Perfiles del usuario con el que se ha iniciado la sesión.
        /// </summary>
        public IEnumerable<PerfilUsuario> Perfiles
        {
            get
            {
                return _Perfiles;
            }
        }
        /// <summary>
        /// Secciones que puede ver el usuario con el que se ha iniciado la sesión.
        /// </summary>
        public IEnumerable<PGSeccion> Secciones
        {
            get
            {
                return _Secciones;
            }
        }
        /// <summary>
        /// Secciones que puede ver el usuario con el que se ha iniciado la sesión y que tienen apartados de administración.
        /// </summary>
        public IEnumerable<PGSeccion> SeccionesConApartados
        {
            get
            {
                return _Secciones.Where(s => _Modulos.Where(m => m.TieneApartados).Select(m => m.IDSeccion).Contains(s.ID));
            }
        }
        /// <summary>
        /// Módulos de cada sección que puede ver el usuario con el que se ha iniciado la sesión.
        /// </summary>
        public IEnumerable<PGModulo> Modulos
        {
            get
            {
                return _Modulos;
            }
        }

        /// <summary>
        /// Módulos de cada sección que puede ver el usuario con el que se ha iniciado la sesión y que tienen apartados de administración.
        /// </summary>
        public IEnumerable<PGModulo> ModulosConApartados
        {
            get
            {
                return _Modulos.Where(m => m.TieneApartados);
            }
        }

        /// <summary>
        /// Apartados del sistema que puede ver el usuario con el que se ha iniciado la sesión.
        /// </summary>
        public IEnumerable<PGApartado> Apartados
        {
            get
            {
                return _Apartados;
            }
        }
        /// <summary>
        /// Estado de los permisos del usuario en cada apartado.
        /// </summary>
        public IDictionary<PGApartado, PGPermisoApartado> PermisoApartado
        {
            get
            {
                return _PermisoApartado;
            }
        }
        public IDictionary<PGModulo, List<PGAccionApartado>> AccionesApartado
        {
            get
            {
                return _AccionesApartado;
            }
        }
        /// <summary>
        /// Informes que puede ver el usuario con el que se ha iniciado la sesión.
        /// </summary>
        public IEnumerable<int> Informes
        {
            get
            {
                return _Informes;
            }
        }

        /// <summary>
        /// Indica si el usuario con el que se ha iniciado la sesión es el usuario administrador.
        /// </summary>
        public bool EsUsuarioAdministrador
        {
            get
            {
                return _Perfiles.Exists(p => p.ID == IDPerfilAdministrador);
            }
        }

        /// <summary>
        /// Permiso Especial que hace el usuario para el área de Migraciones
        /// </summary>
        public bool TienePermisoEspecialMigraciones
        {
            get { return _PermisosEspeciales; }
            set { _PermisosEspeciales = value; }
        }

        /// <summary>
        /// Inicia la sesión para el usuario que tenga el ID indicado.
        /// <para>El parámetro 'licencia' debe ser la licencia general del sistema obtenida a través del método "PGArchivoDatos.CargarLicencia()"
        /// </para>
        /// </summary>
        /// <param name="idUsuario">Identificador del usuario.</param>
        /// <param name="licencia">Licencia general.</param>
        /// <returns>'null', si no existe el usuario. Si existe, devuelve un objeto de tipo <type>PGSesion</type> con información de la sesión.</returns>
        public static PGSesion IniciarSesion(int idUsuario, PGLicencia licencia)
        {
            // One data context serves the whole build of the session and is disposed on return, so
            // every lazy relation used below must be reached before the method ends.
            using (BDDataContext bd = new BDDataContext())
            {
                //Cargamos todos los usuarios junto con sus relaciones, de esta forma la consulta solo se hace una vez y no varias
                DataLoadOptions options = new DataLoadOptions();
                // These load options fetch apartados, views and the reports of each view together
                // with their module. Without them each SelectMany below would issue its own query
                // per module or view.
                options.LoadWith<PGT_Modulo>(m => m.PGT_Apartados);
                options.LoadWith<PGT_Modulo>(m => m.PGT_Vistas);
                options.LoadWith<PGT_Vista>(m => m.PGT_Informes);
                bd.LoadOptions = options;


                // Everything the session exposes starts from the licensed modules only. Sections,
                // apartados, views and reports of unlicensed modules never appear, even for the
                // administrator profile. An empty ModulosLicenciados gives a session with no
                // sections.
                List<PGT_Modulo> modulosAL = bd.PGT_Modulos.Where(m => licencia.ModulosLicenciados.Contains(m.ID)).ToList();
                // Several licensed modules can share one section. Distinct keeps a single entry
                // per section, so for example three modules in two sections give two InfoSeccion
                // items.
                List<PGT_Seccion> seccionesAL = modulosAL.Select(m => m.PGT_Seccion).Distinct().ToList();
                List<PGT_Apartado> apartadosAL = modulosAL.SelectMany(m => m.PGT_Apartados).ToList();
                List<PGT_Vista> vistasAL = modulosAL.SelectMany(m => m.PGT_Vistas).ToList();
                // Reports reach a module only through its views. A report whose view belongs to an
                // unlicensed module is left out.
                List<PGT_Informe> informesAL = modulosAL.SelectMany(m => m.PGT_Vistas.SelectMany(v => v.PGT_Informes)).ToList();

                // The user is looked up only after the licence data has been loaded, so an unknown
                // ID still costs those queries before null is returned.
                var usuario = bd.PGT_Usuarios.FirstOrDefault(u => u.ID == idUsuario);

                if (usuario == null)
                {
                    return null;
                }

                // InfoSecciones is rebuilt from scratch here. The lists _Secciones, _Modulos,
                // _Apartados and _Informes keep their empty initial values in this method.
                PGSesion sesion = new PGSesion();
                sesion._InfoSecciones = new List<InfoSeccion>();

                sesion._IDUsuario = usuario.ID;
                sesion._Login = usuario.Login;
                sesion._Nombre = usuario.Nombre;
                // Profiles are read from the profile table restricted to the user's links, so a
                // user with no profile links gets an empty list and is not the administrator.
                sesion._Perfiles = bd.PGT_Perfils.Where(g => usuario.PGT_Usuario_Perfils.Select(p => p.IDPerfil).Contains(g.ID)).Select(o => new PerfilUsuario(o.ID, o.Nombre)).ToList();
               // A user may have no worker record. In that case IDTrabajador and IDTipoTrabajador
               // stay null and both supervisor flags stay false, even for the administrator
               // profile.
               var trabajador = usuario.TRA_Trabajadors?.FirstOrDefault(x => x.IDUsuario == usuario.ID);

                if (trabajador != null)
                {
                    sesion._IDTrabajador = trabajador.IDPersona;
                    sesion._IDTipoTrabajador = (BD.SBA_TipoTrabajador.EnumTipoSistema?)trabajador.GetTipoTrabajador()?.ID;
                    sesion.EsSupervisorLocal = trabajador.EsSupervisorLocal;
                    // The administrator profile, or a user ID equal to the administrator profile
                    // constant (-1), forces global supervisor regardless of the worker's own flag.
                    // The profiles must already be loaded for this test to work.
                    if (sesion.EsUsuarioAdministrador || sesion.IDUsuario == PGSesion.IDPerfilAdministrador)
                    {
                        sesion.EsSupervisorGlobal = true;
                    }
                    else
                    {
                        sesion.EsSupervisorGlobal = trabajador.EsSupervisorGlobal;
                    }
                }

                sesion._LicenciaPortalWeb = licencia.PortalWeb;


                // Permissions are the union over all of the user's profiles. An apartado or report
                // is shown if any one profile grants it, and duplicates across profiles have no
                // further effect.
                List<PGT_Permiso_Perfil_Apartado> permisosPA = bd.PGT_Permiso_Perfil_Apartados.Where(p => sesion._Perfiles.Select(pf => pf.ID).Contains(p.IDPerfil)).ToList();
                List<PGT_Permiso_Perfil_Informe> permisosPI = bd.PGT_Permiso_Perfil_Informes.Where(ppi => sesion._Perfiles.Select(pf => pf.ID).Contains(ppi.IDPerfil)).ToList();

                foreach (PGT_Seccion s in seccionesAL)
                {
                    InfoSeccion sec = new InfoSeccion()
                    {
                        ID = s.ID,
                        Nombre = s.Nombre,
                        Modulos = new List<InfoModulo>()
                    };

                    // Each licensed module becomes one InfoModulo, even when it ends up with no
                    // visible apartados or reports. Likewise every licensed section is added even
                    // if all its modules are empty.
                    foreach (PGT_Modulo m in modulosAL.Where(m => m.IDSeccion == s.ID))
                    {
                        InfoModulo modu = new InfoModulo()
                        {
                            ID = m.ID,
                            Nombre = m.Nombre,
                            IDSeccion = s.ID,
                            Apartados = new List<InfoApartado>(),
                            Informes = new List<InfoInforme>()
                        };

                        foreach (PGT_Apartado a in apartadosAL.Where(a => a.IDModulo == m.ID))
                        {
                            // The administrator profile sees every apartado of a licensed module
                            // without needing a permission row.
                            if (permisosPA.Exists(pa => pa.IDApartado == a.ID) || sesion.EsUsuarioAdministrador) //Si el permiso pertenece a uno de los perfiles del usuario o si es el administrador
                            {
                                InfoApartado apto = new InfoApartado()
                                {
                                    ID = a.ID,
                                    Nombre = a.Nombre,
                                    IDModulo = m.ID
                                };
                                modu.Apartados.Add(apto);
                            }
                        }

                        // The view IDs are materialised once per module, so the report filter
                        // below checks against a small in-memory list.
                        var vistasModulo = vistasAL.Where(v => v.IDModulo == m.ID).Select(v => v.ID).ToList();
                        foreach (PGT_Informe i in informesAL.Where(i => vistasModulo.Contains(i.IDVista)))
                        {
                            if (permisosPI.Exists(pi => pi.IDInforme == i.ID) || sesion.EsUsuarioAdministrador) //Si el permiso pertenece a uno de los perfiles del usuario o si es el administrador
                            {
                                InfoInforme info = new InfoInforme();
                                info.Nombre = i.Nombre;
                                info.ID = i.ID;
                                info.IDModulo = m.ID;
                                modu.Informes.Add(info);
                            }
                        }
                        sec.Modulos.Add(modu);
                    }
                    sesion.InfoSecciones.Add(sec);
                }

                return sesion;
            }
        }

        /// <summary>
        /// Inicia el proceso de logeo por Password para el usuario que tenga dicho ID como sería en este caso [Login].
        /// <para>El parámetro 'licencia' debe ser la licencia general del sistema obtenida a través del método "PGArchivoDatos.CargarLicencia()"
        /// </para>
        /// </summary>
        /// <param name="login">Login del usuario.</param>
        /// <param name="password">Contraseña del usuario.</param>
        /// <param name="licencia">Licencia general.</param>
        /// <returns>'null', si no coinciden las credenciales de acceso. Si coinciden las credenciales, devuelve un objeto de tipo <type>PGSesion</type> con información de la sesión.</returns>
        public static PGSesion IniciarSesion(string login, string password, PGLicencia licencia)
        {
            // Invalid credentials return null here without opening the second data context.
            int? idUsusario = ComprobarLogin(login, password);

            if (!idUsusario.HasValue) return null;

            return IniciarSesion(idUsusario.Value, licencia);
        }

        /// <summary>
        /// Comprueba las credenciales de acceso y devuelve un entero con el ID
        /// del usuario si las credenciales son correctas
        /// </summary>
        public static int? ComprobarLogin(string login, string password)
        {
            using (BDDataContext bd = new BDDataContext())
            {
                // Only the encrypted form of the password is compared, so the stored Password
                // column must hold values produced by PGContraseña.Encriptar. If several users
                // match, FirstOrDefault takes the first one.
                var usuario = bd.PGT_Usuarios.FirstOrDefault(u => u.Login == login && u.Password == PGContraseña.Encriptar(password));
                if (usuario == null) return null;
                return usuario.ID;
            }
        }
        /// <summary>
        /// Comprueba si el login y la contraseña existen en el acceso de los preprogramas
        /// </summary>
        public static int? ComprobarLoginPT(string login, string password)
        {
            using (BDDataContext bd = new BDDataContext())
            {
                // SingleOrDefault throws if more than one user has the same login and password,
                // whereas ComprobarLogin takes the first match.
                var usuario = bd.PGT_Usuarios.SingleOrDefault(u => u.Login == login && u.Password == PGContraseña.Encriptar(password));
                if (usuario == null) return null;

                bool permisoComienzo = false;

                // The user qualifies if any group of any of their worker records holds the
                // apartado permission checked below. A user with no worker records always gets
                // null.
                foreach (BD.TRA_Trabajador persona in usuario.TRA_Trabajadors)
                {

                    foreach (BD.TRA_GrupoTrabajador grupo in persona.ListaGruposTrabajadores)
                    {
                        // The break leaves only the group loop. The outer loop continues, which
                        // does not change the result once permisoComienzo is true.
                        if (grupo.BuscarPermisoApartado(17001, 1) != null)
                        {
                            permisoComienzo = true;
                            break;
                        }
                    }

                }

                return permisoComienzo ? (int?)usuario.ID : null;
            }
        }


        /// <summary>
        /// Modifica los parámetros de acceso del usuario.
        /// </summary>
        /// <param name="login">Nuevo login del usuario.</param>
        /// <param name="password">Nueva contraseña del usuario.</param>
        public void ModificarInfoAcceso(string login, string password)
        {
            using (BD.BDDataContext bd = new BD.BDDataContext())
            {
                // The empty check runs before any lookup, so nothing is written when the new login
                // is empty.
                if (String.IsNullOrEmpty(login)) throw new Exception("El login introducido está vacío");
                // The row is found by the login held in the session, not by IDUsuario. After the
                // change the session's _Login holds the new value.
                var usuario = bd.PGT_Usuarios.FirstOrDefault(u => u.Login == _Login);
                if (usuario == null) throw new Exception("No se ha encontrado ningún usuario con el login introducido");
                usuario.Login = login;
                usuario.Password = PGContraseña.Encriptar(password);
                bd.SubmitChanges();
                _Login = login;
            }
        }



        /// <summary>
        /// Modifica la contraseña del usuario.
        /// </summary>
        /// <param name="password">Nueva contraseña del usuario.</param>
        public void ModificarInfoAcceso(string password)
        {
            using (BD.BDDataContext bd = new BD.BDDataContext())
            {
                // Only the password changes. The row is located through the session's current
                // login.
                var usuario = bd.PGT_Usuarios.FirstOrDefault(u => u.Login == _Login);
                if (usuario == null) throw new Exception("No se ha encontrado ningún usuario con el login introducido");
                usuario.Password = PGContraseña.Encriptar(password);
                bd.SubmitChanges();
            }
        }


        /// <summary>
        /// This swaps the identity to the given worker while keeping the profiles, permissions and
        /// InfoSecciones built for the original user. EsUsuarioAdministrador therefore still
        /// reflects the original profiles.
        /// </summary>
        public void CambiarIdUsuarioTrabajador(TRA_Trabajador trabajador)
        {
            _IDUsuario = trabajador.IDUsuario;
            _IDTrabajador = trabajador.IDPersona;
            _IDTipoTrabajador = (BD.SBA_TipoTrabajador.EnumTipoSistema?)trabajador.GetTipoTrabajador()?.ID;
            EsSupervisorLocal = trabajador.EsSupervisorLocal;
            if (EsUsuarioAdministrador || IDUsuario == PGSesion.IDPerfilAdministrador)
            {
                EsSupervisorGlobal = true;
            }
            else
            {
                EsSupervisorGlobal = trabajador.EsSupervisorGlobal;
            }
            // This marks that IDUsuario now comes from a worker. The flag is never reset once it
            // is set.
            _esIDTrabajador = true;
        }

        private bool _esIDTrabajador = false;

        /// <summary>
        /// Devuelve true o false si el IDUsuario corresponde con trabajador o no
        /// </summary>
        public bool EsIDTrabajador()
        {
            return _esIDTrabajador;
        }

    }
}
