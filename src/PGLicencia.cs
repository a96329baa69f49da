/*
 * Holds a licence's options and limits, loads and validates the stored licence at startup, and
 * answers limit queries for the rest of the application. DeBD reads the single licence row and
 * turns it into an instance through PGUtilidades.LeerLicencia and XML deserialisation. It then
 * checks the licence MAC, against the network interfaces on a server or against the stored MAC on
 * a client, optionally checks a USB key serial, and caches the result in a static field. The Get
 * methods translate the serialised dictionaries into limits, with -1 meaning unlimited and 0
 * meaning none; ModoDesarrollo and Licencia2019 pick fixed or unlimited answers before any
 * dictionary is read. ToString renders everything as a report, while the validation-date helpers
 * and TrampaDetectada compare stored dates with the current UTC clock for temporary licences.
 */
using Aplicacion.InterfazBD;
using NXPersonalizacion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.Reflection;
using Aplicacion.Visual;
using InterfazBD;
using System.Windows.Forms;

namespace PelveBex
{
    /// <summary>
    /// Clase de selección de opciones de licencia
    /// Además, se encargará de comprobar si la aplicación tiene licencia válida o no
    /// </summary>

    public class PGLicencia : PGObjetoSerializableXML
    {
        /// <summary>
        /// Public and static, so any assignment changes the title that TituloAplicacion returns for
        /// every instance.
        /// </summary>
        public static string TituloAplicacionPorDefecto = "NExperta";

        #region campos estáticos
        /// <summary>
        /// Campo interno de la licencia en memoria para utilizar con el método "DeBD"
        /// </summary>
        private static PGLicencia _LicenciaLeida = null;
        private static int _NumTerminalesInstalados = 0;
        /// <summary>
        /// Read by DeBD together with esServidor. While it is false, server callers skip the cached
        /// licence and run the full read and MAC validation again; non-server callers use the cache
        /// whenever one exists.
        /// </summary>
        private static bool _ValidacionDeServidorRealizada = false;
        /// <summary>
        /// Format version stamped on every new instance by the constructor.
        /// </summary>
        internal static int VersionActual = 2;
        /// <summary>
        /// Key passed, together with the stored licence text, to PGUtilidades.LeerLicencia in DeBD;
        /// the XML that call returns is what gets deserialised.
        /// </summary>
        internal static string ClavePublica = "<RSAKeyValue><Modulus>ohznDIuZPrGlHRq5cYm9+6I0MIWulDJFxowkk//KydNAboUhgc8LEtAxpZi9OcEuwVpudDEl+1Outi56LBGop9EAdell4ZDzGcEYGDsyYrsnC/iIUSilnkMWFP8teQJ9mLFE1ejslyqKnvV25ml/QNNH3L8PIsnw1MLTqg6dfBE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        #endregion

        /// <summary>
        /// Campo de la clave de seguridad de la llave USB
        /// </summary>
        private string _ClaveSeguridadUSB;
        private bool _TareasResiplus;
        /// <summary>
        /// Starts as twelve zero digits, so an instance that never has MAC assigned still holds a
        /// non-null value; DeBD writes the same literal into the database row when it resets the
        /// stored MAC.
        /// </summary>
        private string _MAC = "000000000000";
        private SerializableDictionary<int, DateTime> _ModulosTemporales = new SerializableDictionary<int, DateTime>();
        /// <summary>
        /// Per-resource-type limits keyed by the IDs in _ListaTiposRecurso; TramoSinLimite (-1)
        /// means unlimited and TramoSinElementos (0) means none. The merging LimiteRecursos setter
        /// writes here, and so do the terminal, mobile-device and fingerprint-reader properties,
        /// which write directly and can lower a value.
        /// </summary>
        private SerializableDictionary<int, int> _LimiteRecursos = new SerializableDictionary<int, int>();
        /// <summary>
        /// Catalogue of licensable resource types, mapping negative IDs to display names.
        /// GetTipoRecurso treats any ID absent here as not licensable, and ToString uses the names
        /// as labels in the resource-limit section, so a type must appear here for its limit to be
        /// enforced and shown.
        /// </summary>
        private static SerializableDictionary<int, string> _ListaTiposRecurso = new SerializableDictionary<int, string>(){
            {-2 ,"NX0140 - Tarjeta RFID"},
            {-3 ,"NX0130 - UCR"},
            {-5 ,"NX0010-19 - Terminal de habitación"},
            {-10,"Lector SPEC"},
            {-11,"NX0120 - Lector RFID"},
            {-14,"NX0171 - Luz roja de aviso de Puerta"},
            {-16,"NX0320 - Sensor presencia en cama"},
            {-17,"NX0125 - Lector RFID"},
            {-20,"NX0410 - Concentrador de bus"},
            {-23,"NX0126 - Lector RFID"},
            {-26,"NX0340/1 - Portero antivandálico"},
            {-31,"NX9750 - Tag para Vehículos"},
            {-32,"NX9740 - Antena para acceso de vehículos"},
            {-33,"NX9450 - Teclado antivandálico"},
            {-35,"NX0390 - Teclado con display y RFID"},
            {-36,"NX9410-9 - Lector de huella"},
            {-41,"Automata_Tronic"},
            {-42,"NX8900/1/2 - Rótulo de Pasillo"},
            {-43,"Terminal_MIMOV"},
            {-45,"NX9424 - Lector RFID accesos/presencia"},
            {-46,"NX0173 - Luz aviso cuatricolor"},
            {-47,"NX0392/4 - Módulo de 3 botones"},
            {-48,"NX0393/5 - Módulo de 2 botones"},
            {-49,"NX0346/7/8/9 - Portero antivandálico IP"},
            {-50,"Terminal Connectia"},
            {-51,"Terminal ASCOM"},
            {-55,"NX0720 - Consola de enfermera"},
            {-57,"NX9753 - Tag de Activos"},
            {-65,"NX0418 - Consola de enfermera"},
            {-67,"NX0381 - Lector RFID con pantalla táctil"},
            {-68,"Dispositivo Android"},
            {-69,"Etiqueta incidencias control Rondas"},
            {-70,"Etiqueta control Rondas"},
            {-71,"NX9747/48 - Antena para control de vehiculos"},
            {-72,"NX0397R - Módulo con botón rojo/RFID"},
            {-73,"NX0397G - Módulo con botón verde/RFID"},
            {-74,"NX0397B - Módulo con botón azul/RFID"},
            {-77,"Dispositivo Movil de notificación"},//dispositivos SILAND
            {-78,"Tarjeta MiFare"},
            {-79,"Acceso SMARTAir"},
            {-80,"NX9443 - Etiqueta NFC control Rondas"},
            {-81,"Dispositivo Safenex Móvil"},
            {-82,"NX1301 - Sensor de cama v2"},
            {-83,"NX0950 - Receiver"},
            {-84,"NX0970 - Tag de localización"},
            {-85,"NX0980 - Tag de errantes"},
            {-86,"NX9783 - Concentrador de antenas UHF"},
            {-87,"NX9781 - Antena UHF"},
            {-90,"NX8751 - Adaptador Ethernert para NX8740"},
            {-91,"NX8702 - NX8709/B - Tirador de baño a 433 MHz"},
            {-92,"NX8706 - NX8709 -NX8709/C - Pulsador de baño a 433"},
            {-93,"NX0172 - Luz de aviso RGB de un sólo punto"},
            {-94,"NX1071/5 - Consola de enfermera"},
            {-95,"Terminal Intercall"},
            {-99,"NX0389 - Pantalla Táctil 5”"},
            {-100,"NX9022v2 - Tag localizador de bienes"},
            {-101,"NX9023 - Tag localizador de pulsera"},
            {-102,"NX9021 - Tag localizador con botón"},
            {-103,"NX9180 - Receiver"},
            {-108,"NX0360 - Antena para control de fugas"},
            {-109,"NX0362 - Antena de cambio de planta"},//2019
            {-110,"NX0361/4 - Lector para accesos"},//2019
            {-111,"NX9428 - Lector RIFD para accesos y presencia XPASS2"},//2019
            {-200,"Terminal MEDIP"},
            {-300,"NX0590/R(N) - Módulo con botón y conector tipo jack"},
            {-301,"NX0590/G(N) - Módulo con botón y conector tipo jack"},
            {-302,"NX0590/B(N) - Módulo con botón y conector tipo jack"},
            {-303,"NX0590/RG(N) - Módulo con dos botones y conector tipo jack"},
            {-304,"NX0590/GB(N) - Módulo con dos botones y conector tipo jack"},
            {-305,"NX0590/RB(N) - Módulo con dos botones y conector tipo jack"},
            {-306,"NX0591/R(N) - Módulo con botón, lector RFID , zumbador y conector tipo jack"},
            {-307,"NX0591/G(N) - Módulo con botón, lector RFID , zumbador y conector tipo jack"},
            {-308,"NX0591/B(N) - Módulo con botón, lector RFID , zumbador y conector tipo jack"},
            {-309,"NX0591/RG(N) - Módulo con dos botones, lector RFID , zumbador y conector tipo jack"},
            {-310,"NX0591/GB(N) - Módulo con dos botones, lector RFID , zumbador y conector tipo jack"},
            {-311,"NX0591/RB(N) - Módulo con dos botones, lector RFID , zumbador y conector tipo jack"},
            {-508,"NX0030 - Módulo entradas/salidas"},//2019
            {-509,"NX0037 - Distribuidor de audio"},//2019
            {-510,"NX0034 - Módulo de 11 entradas"},//2019
            {-601,"Lector ZKTeco (control de accesos)"},//2019
            {-602,"NX9431 - Lector biométrico de palma y cara"},
            {-603,"Impresora de tags de lavandería"},
            {-700,"Control de accesos 2N"},//2019
            {-5000,"Lector ZKTeco (control de presencia)"}
        };

        /// <summary>
        /// Campo estático del ID de lector de ZKTeco para el control de presencia.
        /// </summary>
        public static int IDLectorZKTeco_Presencia
        {
            // Same key as the last entry of _ListaTiposRecurso, so GetLimiteTipoRecurso treats
            // this reader as a licensable type.
            get { return -5000; }
        }

        /// <summary>
        /// Campo estático del listado de recursos para licenciar.
        /// </summary>
        public static SerializableDictionary<int, string> ListaTiposRecurso
        {
            // Returns the shared static instance, so changes made through it affect every licence
            // and GetTipoRecurso.
            get { return _ListaTiposRecurso; }
        }

        /// <summary>
        /// Sentinel limit meaning no upper bound. It is stored as a limit value and is returned by
        /// the Get methods for unknown types and for licences that are not Licencia2019.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static int TramoSinLimite
        {
            get { return -1; }
        }

        /// <summary>
        /// Sentinel limit meaning nothing is allowed. It is also what the Get methods return when a
        /// licensed type, module or service has no stored entry.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static int TramoSinElementos
        {
            get { return 0; }
        }

        /// <summary>
        /// Marker returned by GetTipoRecurso for IDs not found in _ListaTiposRecurso; it lies below
        /// every catalogue key (the lowest is -5000), so it cannot collide with one.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static int RecursoNoLicenciable
        {
            get { return -100000; }
        }

        /// <summary>
        /// Type that DeBD instantiates through Activator.CreateInstance for default and developer
        /// licences; being a static property it always yields PGLicencia.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Type ClaseLicencia
        {
            get { return typeof(PGLicencia); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool VersionHelpnexCompatible
        {
            get
            {
                if (this.Licencia2019)//las licencias 2019 no son compatibles con plataformas antiguas
                {
                    // Only Licencia2019 licences are version-checked. The running assembly's
                    // version, parsed by PGVersionSoftware.DeCadena, must be at least this minimum
                    // or the property is false; any other licence gets true without a check.
                    var versionMinimaCompatible = "1.1.2.3";
                    var versionActualHelpnex = PGVersionSoftware.DeCadena(Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    return (versionActualHelpnex >= PGVersionSoftware.DeCadena(versionMinimaCompatible));
                }
                return true;
            }
        }

        #region DATOS
        /// <summary>
        /// When true, the Get methods return fixed small limits (10, or 20 for module 17000)
        /// instead of reading the dictionaries, and ToString hides per-item limits.
        /// </summary>
        public bool ModoDesarrollo { get; set; }
        [Browsable(false)]
        public int Version { get; set; }
        [Browsable(false)]
        public int IDInstalacion { get; set; }
        /// <summary>
        /// Creation date of the licence; TrampaDetectada treats a value at or after the current UTC
        /// time as a detection.
        /// </summary>
        [Browsable(false)]
        public DateTime? FechaLicencia { get; set; }
        [Browsable(false)]
        public string Mayorista { get; set; }
        [Browsable(false)]
        public string Centro { get; set; }
        /// <summary>
        /// Null is shown as no expiry by ToString.
        /// </summary>
        [DisplayName("Expiración de la licencia")]
        public DateTime? FechaFinLicencia { get; set; }
        #endregion

        #region DATASOURCES
        /// <summary>
        /// Builds a fresh list from the modules table on every read. The ComboCheck attribute on
        /// ModulosLicenciados refers to this property by name, along with the Texto and Valor
        /// members of ParCombo, so renaming any of them breaks that binding.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<ParCombo> Datasource_Modulos
        {
            get
            {
                return new BD.BDDataContext().PGT_Modulos.Select(g => new ParCombo(g.Nombre, g.ID)).ToList();
            }
        }

        /// <summary>
        /// Same as Datasource_Modulos but for the services table, bound by name from
        /// ServiciosLicenciados.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<ParCombo> Datasource_Servicios
        {
            get
            {
                return new BD.BDDataContext().PGT_Servicios.Select(g => new ParCombo(g.Nombre, g.ID)).ToList();
            }
        }
        #endregion

        #region PARÁMETROS CON LÓGICA
        /// <summary>
        /// Comprobación del MAC de la máquina con el que llega en la licencia
        /// </summary>
        [DisplayName("MAC")]
        public string MAC
        {
            get { return _MAC; }
            set
            {
                // A null MAC is kept as null rather than normalised; DeBD refuses it with the MAC message.
                if (value == null)
                {
                    _MAC = null;
                    return;
                }
                // Normalises to upper case without dashes or dots: for example "00-1a-2b-3c-4d-5e"
                // becomes "001A2B3C4D5E", the form PhysicalAddress.ToString produces and DeBD
                // compares against.
                _MAC = value.ToUpper().Replace("-", "").Replace(".", "");
            }
        }

        /// <summary>
        /// Titulo de la aplicación
        /// </summary>
        [DisplayName("Título de la aplicación")]
        public virtual string TituloAplicacion
        {
            // Virtual so a subclass can supply its own title; the base returns the shared static
            // default.
            get
            {
                return TituloAplicacionPorDefecto;
            }
        }

        /// <summary>
        /// Clave de seguridad de la llave de seguridad USB
        /// </summary>
        [DisplayName("Código de la llave USB")]
        public string ClaveSeguridadUSB
        {
            get { return _ClaveSeguridadUSB; }
            set { _ClaveSeguridadUSB = value; }
        }

        [DisplayName("Lector de Huella único")]
        public bool LimiteLectoresHuellaPresencia
        {
            // True only when the -36 entry (the fingerprint reader in the catalogue) is exactly 1,
            // so a stored 2 or -1 reads as false. The setter always creates the entry, with 1 or
            // 0.
            get { return (_LimiteRecursos.ContainsKey(-36) && _LimiteRecursos[-36] == 1); }
            set
            {
                // false clears the flag (DeshabilitarLicencia relies on it).
                _LimiteRecursos[-36] = value ? 1 : 0;
            }
        }

        [DisplayName("Pantallas táctiles")]
        public int NumeroPantallasTactiles { get; set; }

        [DisplayName("Empresas de lavandería")]
        public int NumeroEmpresasClientesLavanderia { get; set; }

        [DisplayName("Número de dispositivos móviles")]
        public int DispositivosMoviles //MOBILE - 29/03/2019
        {
            // Reads the -77 entry (the mobile notification device in the catalogue); with no entry
            // the answer is TramoSinElementos, meaning no devices.
            get
            {
                int res;
                if (_LimiteRecursos.ContainsKey(-77))
                {
                    res = _LimiteRecursos[-77];
                }
                else
                {
                    res = TramoSinElementos;
                }

                return res;
            }
            set
            {
                // The mobile-device limit (-77) takes any value of zero or more as given
                // (DeshabilitarLicencia lowers it to 0); negative values are ignored.
                if (value >= 0)
                {
                    if (_LimiteRecursos.ContainsKey(-77))
                    {
                        if (_LimiteRecursos[-77] != value)
                        {
                            _LimiteRecursos[-77] = value;
                        }
                    }
                    else
                    {
                        _LimiteRecursos[-77] = value;
                    }
                }
            }
        }

        [DisplayName("Número de terminales")]
        public int NumeroTerminalesInstalados
        {
            // Delegates to GetLimiteTerminales, so on a licence without a -5 entry the value
            // depends on Licencia2019 rather than on anything set earlier.
            get
            {
                return GetLimiteTerminales();
            }
            // Negative values still reach the static field but leave the -5 entry untouched, so
            // TramoSinLimite cannot be stored through this setter.
            set
            {
                _NumTerminalesInstalados = value;

                //licencia 2019
                if (value >= 0)
                {
                    if (_LimiteRecursos.ContainsKey(-5))
                    {
                        if (_LimiteRecursos[-5] != value)
                        {
                            _LimiteRecursos[-5] = value;
                        }
                    }
                    else
                    {
                        _LimiteRecursos[-5] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the Get methods from answering TramoSinLimite for everything to reading the
        /// stored limits, and turns on the version check in VersionHelpnexCompatible.
        /// </summary>
        [DisplayName("Licencia 2019")]
        public bool Licencia2019 { get; set; }

        #region MODULOS (GESTION)

        /// <summary>
        /// IDs of licensed modules. GetLimiteUsuariosModulo returns TramoSinElementos for any ID
        /// not listed, and ToString prints only IDs that exist in the modules table.
        /// </summary>
        [GestorClase.ComboCheck("Datasource_Modulos", "Texto", "Valor")]
        public List<int> ModulosLicenciados { get; set; } = new List<int>();

        #endregion

        #region SERVICIOS

        /// <summary>
        /// IDs of licensed services, used the same way by GetLimiteUsuariosServicio and ToString.
        /// </summary>
        [GestorClase.ComboCheck("Datasource_Servicios", "Texto", "Valor")]
        public List<int> ServiciosLicenciados { get; set; } = new List<int>();

        #endregion

        #region OPCIONES MENU

        [DisplayName("Portal Web")]
        public bool PortalWeb { get; set; }

        [DisplayName("Tareas de ResiPlus")]
        public bool TareasResiPlus { get { return _TareasResiplus; } set { _TareasResiplus = value; } }

        [DisplayName("Tareas de SILAND")]
        public bool TareasSILAND { get; set; }

        [DisplayName("Integración con SISINEN")]
        public bool IntegracionSISINEN { get; set; }

        [DisplayName("Impresión de etiquetas de lavanderías")]
        public bool ImpresionEtiquetas { get; set; }

        [DisplayName("Listados multicentro")]
        public bool Multicentro { get; set; }

        public SerializableDictionary<int, int> LimiteRecursos
        {
            get { return _LimiteRecursos; }
            // Merges rather than replaces: an incoming entry is written only when its key is new
            // or its value is greater, and keys missing from the assigned dictionary are kept.
            // Example: current {-5: 3}, assigned {-5: 2, -36: 1} gives {-5: 3, -36: 1}.
            set
            {
                foreach (var item in value)
                {
                    if ((!_LimiteRecursos.ContainsKey(item.Key)) || _LimiteRecursos[item.Key] < item.Value)
                    {
                        _LimiteRecursos[item.Key] = item.Value;
                    }
                }
            }
        }

        #endregion

        #region PLANTILLAS

        /// <summary>
        /// Per-module user limits keyed by module ID, using the same -1 and 0 sentinels; read by
        /// GetLimiteUsuariosModulo and ToString.
        /// </summary>
        public SerializableDictionary<int, int> LimiteUsuariosModulo { get; set; } = new SerializableDictionary<int, int>();
        public SerializableDictionary<int, int> LimiteUsuariosServicio { get; set; } = new SerializableDictionary<int, int>();
        public SerializableDictionary<int, string> ListaPlantillas { get; set; } = new SerializableDictionary<int, string>();
        /// <summary>
        /// Expiry date per temporary module. An entry makes EsLicenciaTemporal true, and once the
        /// UTC date is past that date GetLimiteUsuariosModulo returns TramoSinElementos.
        /// </summary>
        [Browsable(false)]
        public SerializableDictionary<int, DateTime> ModulosTemporales { get; set; } = new SerializableDictionary<int, DateTime>();
        /// <summary>
        /// Expiry date per temporary service. ToString shows it and it counts for
        /// EsLicenciaTemporal, but GetLimiteUsuariosServicio consults ServiciosCaducados instead.
        /// </summary>
        [Browsable(false)]
        public SerializableDictionary<int, DateTime> ServiciosTemporales { get; set; } = new SerializableDictionary<int, DateTime>();
        /// <summary>
        /// Excluded from XML, so deserialisation leaves it empty; only IDs added at run time make
        /// GetLimiteUsuariosServicio return TramoSinElementos.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<int> ServiciosCaducados { get; set; } = new List<int>();
        /// <summary>
        /// Expiry date per template in ListaPlantillas, using the same keys; here it only affects
        /// the annotations printed by ToString.
        /// </summary>
        public SerializableDictionary<int, DateTime> ListaPlantillasConCaducidad { get; set; } = new SerializableDictionary<int, DateTime>();
        #endregion

        #endregion

        #region MÉTODOS

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public PGLicencia()
        {
            // New instances carry the current format version.
            this.Version = VersionActual;
        }

        /// <summary>
        /// Obtiene la licencia de la Base de datos. Es método se utiliza en la apertura de la aplicación para comprobar los datos de la licencia repecto
        /// a una licencia existente
        /// </summary>
        /// <param name="checkUSBKey">Si es verdadero, se comprobará que existe la clave de seguridad USB</param>
        /// <returns></returns>

        public static PGLicencia DeBD(bool checkUSBKey, bool esServidor)
        {
            // Non-server callers, and server callers once the server validation flag is set, reuse
            // the cached licence when there is one; every other call reads the database again.
            if (!esServidor || _ValidacionDeServidorRealizada)
            {
                if (_LicenciaLeida != null)
                {
                    return _LicenciaLeida;
                }
            }
            PGLicencia _Licencia = null;

            using (var bd = new BD.BDDataContext())
            {
                // Only the first licence row is used.
                BD.PGT_Licencia _ConfiguracionBD = bd.PGT_Licencias.FirstOrDefault();

                // A developer database type bypasses all validation: every module and service in
                // the database is licensed, the menu options are switched on, and the limits come
                // from ModoDesarrollo.
                if (GestionBD.LeerTipoBD() == "FENBENIA_DEVELOPER")
                {
                    _Licencia = (PGLicencia)Activator.CreateInstance(ClaseLicencia);
                    _Licencia.ModulosLicenciados = bd.PGT_Modulos.Select(m => m.ID).ToList();
                    _Licencia.ServiciosLicenciados = bd.PGT_Servicios.Select(s => s.ID).ToList();

                    _Licencia.ModoDesarrollo = true;
                    _Licencia.PortalWeb = true;
                    _Licencia.TareasResiPlus = true;
                    _Licencia.TareasSILAND = true;
                    _Licencia.LimiteLectoresHuellaPresencia = false;
                    _Licencia.NumeroPantallasTactiles = 1;
                    _Licencia.NumeroEmpresasClientesLavanderia = 0;
                    // Zero writes the -5 entry (the setter lowers limits for DeshabilitarLicencia),
                    // so this licence allows no room terminals.
                    _Licencia.NumeroTerminalesInstalados = 0;//limite terminales 0, 2019
                    // Cached before the remaining fields are set; those later assignments still
                    // reach the cached object because it is the same reference.
                    _LicenciaLeida = _Licencia;
                    _Licencia.FechaFinLicencia = null;
                    _Licencia.DispositivosMoviles = 0;//MOBILE - 29/03/2019
                    return _Licencia;
                }

                // With no stored row, a default instance is returned and cached without any MAC or
                // USB check; because it is not Licencia2019, most Get methods answer
                // TramoSinLimite.
                if (_ConfiguracionBD == null)
                {
                    _Licencia = (PGLicencia)Activator.CreateInstance(ClaseLicencia);
                }
                else
                {
                    //El campo Configuración es de tipo TEXT para que soporte todo el contenido del XML
                    string _XMLLicencia_BD = _ConfiguracionBD.Configuracion.ToString();
                    // PGUtilidades.LeerLicencia receives the public key and the stored text and
                    // returns the licence XML; a null result stops startup with the
                    // invalid-licence message.
                    string xmlConfigCifrado = PGUtilidades.LeerLicencia(PGLicencia.ClavePublica, _XMLLicencia_BD);

                    if (xmlConfigCifrado == null)
                    {
                        throw new Exception(Properties.Resources.PGModulo_LaLicenciaActualNoEsValidaLaAplicacionSeCargar_Etc);
                    }

                    //Deserialización del XML y asignación a "_Licencia"
                    try
                    {
                        // Any deserialisation error is logged and replaced by a format-error
                        // exception, so callers see only the resource message.
                        _Licencia = (PGLicencia)PGObjetoSerializableXML.Deserializar(xmlConfigCifrado);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        PGLog.LogError("ERROR Deserializando Licencia", ex);
                        throw new Exception(Properties.Resources.PGModulo_LaLicenciaActualTieneUnFormatoErroneoLaAplicac_Etc);
                    }

                    // Missing MACs are only logged here; the checks below then leave the licence
                    // unvalidated and it is rejected.
                    if (_Licencia.MAC == null)
                    {
                        PGLog.LogError("ERROR MAC de Licencia vacía", null);
                    }

                    if (_ConfiguracionBD.MAC == null)
                    {
                        PGLog.LogError("ERROR MAC de Licencia de BD vacía", null);
                    }

                    bool _MACCorrecta = false;

                    // Server path: the licence MAC must belong to one of the interfaces returned
                    // by InterfacesRed. On a match the MAC is written to the row when it differs,
                    // which is what the non-server comparison below reads.
                    if (esServidor && _Licencia.MAC != null)
                    {
                        List<NetworkInterface> _InterfacesRedValidacion = InterfacesRed.GetInterfacesRedParaValidacionLicencia();
                        foreach (var interfaz in _InterfacesRedValidacion)
                        {
                            PGLog.LogInfo(string.Format("Interfaz de red  de tipo {0} tiene MAC {1}", interfaz.NetworkInterfaceType.ToString(), interfaz.GetPhysicalAddress()));
                        }
                        // Empty physical addresses are dropped; the rest use the
                        // PhysicalAddress.ToString form that matches the normalised licence MAC.
                        List<string> _ListaMACs = _InterfacesRedValidacion.Select(x => x.GetPhysicalAddress().ToString()).Where(x => !string.IsNullOrEmpty(x)).ToList();
                        if (_ListaMACs.Contains(_Licencia.MAC.Trim().ToUpper()))
                        {
                            PGLog.LogInfo("Licencia validada correctamente");
                            _MACCorrecta = true;
                            if (_ConfiguracionBD.MAC?.ToUpper() != _Licencia.MAC.Trim().ToUpper())
                            {
                                _ConfiguracionBD.MAC = _Licencia.MAC.Trim().ToUpper();
                                bd.SubmitChanges();
                            }
                        }
                        else
                        {
                            PGLog.LogInfo("La MAC de la licencia no coincide con ningún adaptador de red");
                            // No interface matched, so the row's MAC is overwritten with the reset
                            // value before the exception raised at the MAC check below.
                            _ConfiguracionBD.MAC = "000000000000";
                            bd.SubmitChanges();
                        }
                    }
                    else if (_Licencia.MAC != null && _Licencia.MAC.Trim().ToUpper() == _ConfiguracionBD.MAC?.ToUpper())
                    {
                        // Non-server path: no interface check; the licence MAC, trimmed and
                        // upper-cased, must equal the MAC stored in the row.
                        _MACCorrecta = true;
                    }
                    // Reached with _MACCorrecta false for a null licence MAC, an unmatched server
                    // MAC, or a client MAC that differs from the stored one.
                    if (!_MACCorrecta)
                    {
                        _Licencia = null;
                        PGLog.LogError("ERROR Licencia con MAC Erronea", null);
                        throw new Exception(Properties.Resources.PGModulo_LaLicenciaActualIndicaUnaMACDiferenteALaDelSer_Etc);
                    }

                    // The USB serial is checked only when the caller asks for it and the licence
                    // carries a key.
                    if (checkUSBKey && _Licencia._ClaveSeguridadUSB != null)
                    {
                        try
                        {
                            // The empty exception thrown on a mismatch is caught by the catch
                            // below, so a wrong serial and a failed read end the same way: the
                            // stored MAC is reset and the USB-key message is thrown.
                            if (PelveBex.Clases.USB.LeerNumeroSerie("NEXPERTA") != _Licencia._ClaveSeguridadUSB.Trim())
                            {
                                _Licencia = null;
                                PGLog.LogError("ERROR Licencia con clave de seguridad.", null);
                                throw new Exception();
                            }
                        }
                        catch
                        {
                            _ConfiguracionBD.MAC = "000000000000";
                            bd.SubmitChanges();
                            throw new Exception(Properties.Resources.PGModulo_LaLlaveDeSeguridadUSBNoEstaConectadaAlEquipoOB_Etc);
                        }
                    }

                    if (_Licencia == null)
                    {
                        _Licencia = (PGLicencia)Activator.CreateInstance(ClaseLicencia);
                    }
                }
                // Cached for later calls; every failure path above throws before this point, so a
                // rejected licence is never cached.
                _LicenciaLeida = _Licencia;
                return _Licencia;
            }
        }
        /// <summary>
        /// Devuelve el hashcode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Derived from the full text of ToString(), which opens database connections, so two
            // licences that print the same report get equal hashes.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Devuelve un texto identificativo del objeto
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The default report omits the creation date and shows real expiry states.
            return ToString(false, false);
        }

        /// <summary>
        /// Builds a multi-line report section by section. showFecha adds the creation date followed
        /// by a blank line, and LicenciaTrampeada replaces every expiry annotation with a disabled
        /// marker. The module and service sections catch database failures and print a message
        /// instead of throwing.
        /// </summary>
        public string ToString(bool showFecha, bool LicenciaTrampeada)
        {
            string _sLicencia = "";
            string retorno = System.Environment.NewLine;

            //COMUNES
            _sLicencia += "- INFORMACIÓN DE LA LICENCIA: ";
            _sLicencia += retorno + "     -Modo Demo/Desarrollo: ";
            if (ModoDesarrollo)
            {
                _sLicencia += "Sí";
            }
            else
            {
                _sLicencia += "No";
            }
            _sLicencia += retorno + "     -MAC: " + this.MAC;
            _sLicencia += retorno + "     -Llave USB: " + (_ClaveSeguridadUSB ?? "(No se ha asignado)");
            if (showFecha)
            {
                _sLicencia += retorno + "     -Fecha de creación de la licencia: " + (this.FechaLicencia.HasValue ? this.FechaLicencia.Value.ToShortDateString() : "Indeterminada");

                _sLicencia += retorno;
            }
            _sLicencia += retorno + "     -Expiración de la licencia: " + (this.FechaFinLicencia.HasValue ? this.FechaFinLicencia.Value.ToShortDateString() : "(No expira)");

            _sLicencia += retorno + "     -Es licencia 2019: " + (this.Licencia2019 ? "Sí" : "No");

            if (ListaPlantillas.Count > 0)//LICENCIAS DE COMENTARIOS ------------
            {
                _sLicencia = _sLicencia + retorno + "- LICENCIAS ADQUIRIDAS: ";

                foreach (var kvp in ListaPlantillas.OrderBy(x => x.Value))
                {
                    _sLicencia += retorno + "     -" + kvp.Value;
                    // Expiry is compared by calendar date in UTC: an item dated the 10th reads
                    // "Hasta" for all of the 10th and "CADUCADA" from the 11th onward.
                    if (ListaPlantillasConCaducidad.ContainsKey(kvp.Key))
                    {
                        if (LicenciaTrampeada)
                        {
                            _sLicencia += "  (DESHABILITADA)";
                        }
                        else if (DateTime.UtcNow.Date > ListaPlantillasConCaducidad[kvp.Key].Date)
                        {
                            _sLicencia += "  (CADUCADA: " + (ListaPlantillasConCaducidad[kvp.Key]).ToShortDateString() + ")";
                        }
                        else
                        {
                            _sLicencia += "  (Hasta " + (ListaPlantillasConCaducidad[kvp.Key]).ToShortDateString() + ")";
                        }
                    }
                }
            }

            //ELEMENTOS LICENCIADOS ---------------------------------------------
            _sLicencia = _sLicencia + retorno + "- ELEMENTOS LICENCIADOS: ";

            // Printed only when the fingerprint flag holds and the licence is not in developer
            // mode.
            if (!ModoDesarrollo && LimiteLectoresHuellaPresencia)
            {
                _sLicencia = _sLicencia + retorno + "     -Lectores de huella de presencia: " + 1;
            }

            _sLicencia = _sLicencia + retorno + "     -Pantallas táctiles permitidas(Lav/Activos): " + this.NumeroPantallasTactiles;

            _sLicencia = _sLicencia + retorno + "     -Empresas cliente de lavandería: " + NumeroEmpresasClientesLavanderia;

            //OPCIONES MENU ---------------------------------------------
            _sLicencia = _sLicencia + retorno + "     -Licencia Portal Web: ";
            _sLicencia += this.PortalWeb ? "Sí" : "No";

            _sLicencia = _sLicencia + retorno + "     -Tareas de Resiplus: ";
            _sLicencia += this.TareasResiPlus ? "Sí" : "No";

            _sLicencia = _sLicencia + retorno + "     -Tareas de SILAND: ";
            _sLicencia += this.TareasSILAND ? "Sí" : "No";

            _sLicencia = _sLicencia + retorno + "     -Integración con SISINEN: " + (IntegracionSISINEN ? "Sí" : "No");

            _sLicencia = _sLicencia + retorno + "     -Impresión de etiquetas: " + (ImpresionEtiquetas ? "Sí" : "No");
            _sLicencia = _sLicencia + retorno + "     -Listados multicentro: " + (Multicentro ? "Sí" : "No");

            // NUMERO DE LICENCIAS

            if (LimiteRecursos.Where(x => x.Value != TramoSinElementos).Count() > 0)
            {
                // This section appears only if at least one limit is not TramoSinElementos; in
                // developer mode it shows a single fixed line instead of the entries.
                _sLicencia = _sLicencia + retorno + "- LÍMITE DE RECURSOS: ";
            try
            {
                    if (ModoDesarrollo)
                    {
                        _sLicencia = _sLicencia + retorno + "     -Sólo se permiten 10 recursos";
                    }
                    else
                    {
                        foreach (var item in LimiteRecursos)
                        {
                            if (item.Value != TramoSinElementos)
                            {
                                // The label comes from the catalogue; a key missing there yields a
                                // default pair whose null name prints as empty text.
                                _sLicencia = _sLicencia + retorno + "     -" + ListaTiposRecurso.FirstOrDefault(x => x.Key == item.Key).Value + ": ";
                                // -1 prints as unlimited; any other value prints as a count.
                                if (item.Value == TramoSinLimite)
                                {
                                    _sLicencia += "Ilimitados";
                                }
                                else
                                {
                                    _sLicencia += "Limitado a " + item.Value + " elementos";
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            // MODULOS ---------------------------------------------
            _sLicencia = _sLicencia + retorno + "- MÓDULOS: ";
            try
            {
                using (BD.BDDataContext bd = new BD.BDDataContext())
                {
                    List<BD.PGT_Modulo> _Modulos = bd.PGT_Modulos.ToList();
                    // Iterates the licensed IDs in stored order; IDs with no matching row are
                    // skipped without any output.
                    foreach (int idModulo in this.ModulosLicenciados)
                    {
                        BD.PGT_Modulo bdModulo = _Modulos.FirstOrDefault(m => m.ID == idModulo);
                        if (bdModulo != null)
                        {
                            _sLicencia = _sLicencia + retorno + "     -" + bdModulo.Nombre;

                            // User limits are shown only when an entry exists, is not zero and the
                            // licence is not in developer mode. Module 17000 is worded as tags,
                            // matching its separate developer limit in GetLimiteUsuariosModulo.
                            if ((LimiteUsuariosModulo.ContainsKey(idModulo) && LimiteUsuariosModulo[idModulo] != TramoSinElementos) && !ModoDesarrollo)
                            {
                                if (LimiteUsuariosModulo[idModulo] == TramoSinLimite)
                                {
                                    if (idModulo == 17000)
                                    {
                                        _sLicencia += "  (Tags ilimitados)";
                                    }
                                    else
                                    {
                                        _sLicencia += "  (Usuarios ilimitados)";
                                    }
                                }
                                else
                                {
                                    //PARA EL CASO DE TAGS
                                    if (idModulo == 17000)
                                    {
                                        _sLicencia += "  (Tags limitados a " + LimiteUsuariosModulo[idModulo] + ")";
                                    }
                                    else
                                    {
                                        _sLicencia += "  (Usuarios limitados a " + LimiteUsuariosModulo[idModulo] + ")";
                                    }
                                }
                            }

                            if (this.ModulosTemporales.ContainsKey(idModulo))
                            {
                                if (LicenciaTrampeada)
                                {
                                    _sLicencia += "  (DESHABILITADO)";
                                }
                                else if (DateTime.UtcNow.Date > ModulosTemporales[idModulo].Date)
                                {
                                    _sLicencia += "  (CADUCADA: " + (ModulosTemporales[idModulo]).ToShortDateString() + ")";
                                }
                                else
                                {
                                    _sLicencia += "  (Hasta " + (ModulosTemporales[idModulo]).ToShortDateString() + ")";
                                }
                            }
                        }
                    }
                    // Ends the section with a full stop even when nothing was listed.
                    _sLicencia += ".";
                }
            }
            catch (Exception)
            {
                _sLicencia += "No se puede obtener esta información.";
            }

            // SERVICIOS ---------------------------------------------
            _sLicencia = _sLicencia + retorno + "- SERVICIOS: ";
            // Mirrors the module section, without the tag wording.
            try
            {
                using (BD.BDDataContext bd = new BD.BDDataContext())
                {
                    List<BD.PGT_Servicio> _Servicios = bd.PGT_Servicios.ToList();
                    foreach (int idServicio in this.ServiciosLicenciados)
                    {
                        BD.PGT_Servicio bdServicio = _Servicios.FirstOrDefault(m => m.ID == idServicio);
                        if (bdServicio != null)
                        {
                            _sLicencia = _sLicencia + retorno + "     -" + bdServicio.Nombre;
                            if ((LimiteUsuariosServicio.ContainsKey(idServicio) && LimiteUsuariosServicio[idServicio] != TramoSinElementos) && !ModoDesarrollo)
                            {
                                if (LimiteUsuariosServicio[idServicio] == TramoSinLimite)
                                {
                                    _sLicencia += "  (Usuarios ilimitados)";
                                }
                                else
                                {
                                    _sLicencia += "  (Usuarios limitados a " + LimiteUsuariosServicio[idServicio] + ")";
                                }
                            }
                            if (ServiciosTemporales.ContainsKey(idServicio))
                            {
                                if (LicenciaTrampeada)
                                {
                                    _sLicencia += "  (DESHABILITADA)";
                                }
                                else if (DateTime.UtcNow.Date > ServiciosTemporales[idServicio].Date)
                                {
                                    _sLicencia += "  (CADUCADA: " + (ServiciosTemporales[idServicio]).ToShortDateString() + ")";
                                }
                                else
                                {
                                    _sLicencia += "  (Hasta " + (ServiciosTemporales[idServicio]).ToShortDateString() + ")";
                                }
                            }
                        }
                    }
                    _sLicencia += ".";
                }
            }
            catch (Exception)
            {
                _sLicencia += "No se puede obtener esta información.";
            }

            return _sLicencia;
        }
        #endregion

        /// <summary>
        /// Returns the ID unchanged when it is in the catalogue and RecursoNoLicenciable otherwise,
        /// so callers need only one comparison.
        /// </summary>
        private int GetTipoRecurso(int idTipoRecurso)
        {
            if (_ListaTiposRecurso.ContainsKey(idTipoRecurso))
            {
                return idTipoRecurso;
            }
            else
            {
                return RecursoNoLicenciable;
            }
        }

        /// <summary>
        /// An explicit -5 entry always wins. Without one, a Licencia2019 licence allows no
        /// terminals (0) and an older licence allows unlimited terminals (-1).
        /// </summary>
        private int GetLimiteTerminales()
        {
            //licencia 2019
            if (!_LimiteRecursos.ContainsKey(-5/*TerminalHabitacion*/))
            {
                if (Licencia2019)
                {
                    return TramoSinElementos;
                }
                else
                {
                    return TramoSinLimite;
                }
            }
            else
            {
                return _LimiteRecursos[-5];
            }
        }

        /// <summary>
        /// The order of checks matters. Unknown types come first (licenciado true gives 0, false
        /// gives -1), then room terminals through GetLimiteTerminales whatever the licence kind,
        /// then TramoSinLimite for licences that are not Licencia2019, and finally the stored entry
        /// or 0. Example: -36 on a Licencia2019 licence with entry 1 returns 1; an unknown -999
        /// with licenciado false returns -1.
        /// </summary>
        public int GetLimiteTipoRecurso(int idTipoRecurso, bool licenciado = false)
        {
            int idTipo = GetTipoRecurso(idTipoRecurso);

            if (idTipo == RecursoNoLicenciable)
            {
                if (licenciado)
                {
                    return TramoSinElementos;
                }
                else
                {
                    return TramoSinLimite;
                }
            }

            if (idTipo == -5)
            {
                return GetLimiteTerminales();
            }

            //licencia 2019
            if (!Licencia2019)
            {
                return TramoSinLimite;
            }

            if (_LimiteRecursos.ContainsKey(idTipo))
            {
                return _LimiteRecursos[idTipo];
            }
            else
            {
                return TramoSinElementos;
            }
        }

        /// <summary>
        /// Developer mode is checked first, giving 20 for module 17000 and 10 for others; licences
        /// that are not Licencia2019 are unlimited. Otherwise the module must be licensed and, if
        /// temporary, not past its expiry date in UTC; the stored limit is then returned, or 0 when
        /// there is none.
        /// </summary>
        public int GetLimiteUsuariosModulo(int idModulo)
        {
            if (ModoDesarrollo)
            {
                if (idModulo == 17000)//tags
                {
                    return 20;
                }
                else
                {
                    return 10;
                }
            }

            //licencia 2019
            if (!Licencia2019)
            {
                return TramoSinLimite;
            }

            if (!ModulosLicenciados.Contains(idModulo))
            {
                return TramoSinElementos;
            }

            if (ModulosTemporales.ContainsKey(idModulo))
            {
                if (DateTime.UtcNow.Date > ModulosTemporales[idModulo].Date)
                {
                    return TramoSinElementos;
                }
            }
            if (LimiteUsuariosModulo.ContainsKey(idModulo))
            {
                return LimiteUsuariosModulo[idModulo];
            }
            else
            {
                return TramoSinElementos;
            }
        }

        /// <summary>
        /// Same sequence as GetLimiteUsuariosModulo, but developer mode gives a flat 10 and expiry
        /// is decided by ServiciosCaducados rather than ServiciosTemporales dates.
        /// </summary>
        public int GetLimiteUsuariosServicio(int idServicio)
        {
            if (ModoDesarrollo)//para servicios vamos a poner diez
            {
                return 10;
            }

            //licencia 2019
            if (!Licencia2019)
            {
                return TramoSinLimite;
            }

            if (!ServiciosLicenciados.Contains(idServicio))
            {
                return TramoSinElementos;
            }
            if (ServiciosCaducados.Contains(idServicio))
            {
                return TramoSinElementos;
            }
            if (LimiteUsuariosServicio.ContainsKey(idServicio))
            {
                return LimiteUsuariosServicio[idServicio];
            }
            else
            {
                return TramoSinElementos;
            }
        }

        /// <summary>
        /// True when any module or service has an expiry date; TrampaDetectada returns false at
        /// once for every other licence.
        /// </summary>
        public bool EsLicenciaTemporal
        {
            get
            {
                return ModulosTemporales.Count > 0 || ServiciosTemporales.Count > 0;
            }
        }

        /// <summary>
        /// Stores the validation state in the core configuration row. The timestamp is refreshed
        /// only when licences are not disabled, so a disabled state keeps the previous date. Any
        /// exception during the read or the write becomes a false result.
        /// </summary>
        public static bool GuardarFechaValidacion(bool licenciasDeshabilitadas)
        {
            try
            {
                PGConfiguracionNucleo configuracionNucleo = PGConfiguracionNucleo.DeBD();
                configuracionNucleo.HayFechaValidacion = true;
                configuracionNucleo.LicenciasTemporalesDeshabilitadas = licenciasDeshabilitadas;
                if (!licenciasDeshabilitadas)
                {
                    configuracionNucleo.FechaValidacion = DateTime.UtcNow;
                }
                configuracionNucleo.EscribirEnBD(PGConfiguracion.TipoConfiguracion.Nucleo, 1);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Both out values start as false, so they are defined even when the read fails.
        /// </summary>
        public static DateTime LeerFechaUltimaValidacion(out bool hayFechaValidacion, out bool licenciasDeshabilitadas)
        {
            hayFechaValidacion = false;
            licenciasDeshabilitadas = false;
            try
            {
                PGConfiguracionNucleo configuracionNucleo = PGConfiguracionNucleo.DeBD();
                hayFechaValidacion = configuracionNucleo.HayFechaValidacion;
                licenciasDeshabilitadas = configuracionNucleo.LicenciasTemporalesDeshabilitadas;
                return configuracionNucleo.FechaValidacion;
            }
            catch (Exception)
            {
                // On failure the current UTC time is returned; a later TrampaDetectada call
                // compares it with a newer UtcNow and does not treat it as a future date.
                return DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Returns true for a temporary licence whose dates are inconsistent with the clock: a
        /// creation date at or after now, a required validation date that is missing, or a last
        /// validation later than now.
        /// </summary>
        public bool TrampaDetectada(DateTime? fechaUltimaValidacion, bool deberiaExistirFechaValidacion)
        {
            if (!EsLicenciaTemporal) return false;
            if (FechaLicencia != null && FechaLicencia >= DateTime.UtcNow) return true;
            if (deberiaExistirFechaValidacion && !fechaUltimaValidacion.HasValue) return true;
            // A null fechaUltimaValidacion makes this lifted comparison false. Example: a last
            // validation dated tomorrow in UTC returns true, while one dated yesterday on a
            // licence created last month returns false.
            if (fechaUltimaValidacion > DateTime.UtcNow) return true; //la fecha de validación es superior a la actual
            return false;
        }
    }

}
