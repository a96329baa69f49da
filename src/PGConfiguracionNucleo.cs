/*
 * Holds the core application settings: centre details, branding, client/server address, Active
 * Directory, automatic updates, email notification, audit, licence and multicentre options.
 * System.ComponentModel attributes such as Category and Browsable group these properties for a
 * property editor or hide them from it. DeBD loads the single stored row with ID 1 from the
 * database, creating it from defaults if it is missing, and returns it as a deserialized object.
 * EstablecerIdiomaSegunBD uses DeBD to set the current thread's culture. Validar checks the rules
 * that link fields together. The licence flags are XmlIgnore and are carried only inside the
 * encrypted CadenaComprobacionLicenciaTemporal string.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using PelveBex.Properties;
using BD;
using CustomRibbon;
using System.Threading;
using System.Globalization;
using System.ComponentModel;

namespace PelveBex
{
    public class PGConfiguracionNucleo : PGConfiguracion
    {
        [System.ComponentModel.Category("NaPeriodicidadNotificacion")]
        [Obligatorio(true)]
        public bool EnviarIncidenciaComprimida { get; set; } = true;
        /// <summary>
        /// A new instance defaults to ConjuntoRecursosAntiguo, but DeBD writes
        /// ConjuntoRecursosIPNuevo into a freshly created database row.
        /// </summary>
        public enum ConjuntoRecursos
        {
            ConjuntoRecursosIPNuevo,
            ConjuntoRecursosAntiguo,
            ConjuntoRecursosMixto
        }

        /// <summary>
        /// EstablecerIdiomaSegunBD turns each name into a culture code by replacing underscores
        /// with hyphens and then expanding the short codes. For example, en becomes "en" and then
        /// "en-GB", and x_es_RE becomes "x-es-RE", which is registered as a custom culture first.
        /// Por_Defecto leaves the thread culture untouched.
        /// </summary>
        public enum EnumIdioma
        {
            Por_Defecto,
            es,
            en,
            pt_pt,
            fr,
            x_es_RE,
            x_es_HO,
            ca
        }

        /// <summary>
        /// Validar requires UnidadesNotificacion for CadaXHoras and CadaXDias, and also
        /// HoraNotificacionDiaria for CadaXDias. Inmediato needs neither value.
        /// </summary>
        public enum TipoPeriodicidad
        {
            Inmediato,
            CadaXHoras,
            CadaXDias
        }

        #region Ocultos
        /// <summary>
        /// Starts as the embedded resource logo. The LogoCentro getter restores that logo whenever
        /// this field has been set to null, so reads never return null.
        /// </summary>
        Image _LogoCentro = PelveBex.Properties.Resources.Logo_FENBENIA;

        int _MaxResultadosBuscador = 1000;

        ConjuntoRecursos _ConjuntoRecursosAUtilizar = ConjuntoRecursos.ConjuntoRecursosAntiguo;

        String _Color1 = "FFFFA300";
        String _Color2 = "FFFF6A00";


        /// <summary>
        /// Validar rejects this address when its IP is null or empty.
        /// </summary>
        private PGDireccionTCP _DireccionServidor = new PGDireccionTCP("FENBENIA", 59999);

        private int _PuertoEscuchaCliente = 59998;

        private int _TSegundosComprobacionConexion = 10;

        private bool _InicializacionSistemaActivado = false;

        private string _ActualizacionAutomatica_ServidorVersiones = @"http://203.0.113.10/PAInstalacionSW";
        private DateTime _ActualizacionAutomatica_Fecha = new DateTime(2010, 1, 1, 1, 0, 0);
        private string _ActualizacionAutomatica_IIS = @"C:\inetpub\wwwroot";

        private EnumIdioma _Idioma = EnumIdioma.Por_Defecto;



        private bool _ActivarAuditoria = false;

        private string _DominioAD = "";
        private string _LDAP_ActiveDirectory = "";
        private string _LDAP_Server = "";

        private string _UsuarioEmailOrigen = "noreply@notificaciones.example";
        private string _UsuarioServidorSMTP = "noreply@notificaciones.example";
        private string _PasswordEmailOrigen = "<password-smtp>";
        private string _ServidorSMTP = "smtp.gmail.com";
        private int _PuertoServidorSMTP = 587;
        private string _EmailNotificacionDestino = "soporte@notificaciones.example";
        private string _EmailNotificacionErrorServidorDestino = "soporte@notificaciones.example";
        /// <summary>
        /// Evaluated when each instance is constructed, so a new object starts with the current
        /// time until a stored value overwrites it.
        /// </summary>
        private DateTime _FechaUltimaNotificacion = DateTime.Now;
        private int _NumeroErroresParaEnviar = 0;


        private bool _EsMulticentro = false;

        private bool _ActualizacionAutomatica_Activacion = false;

        private bool _ValidarPasswordAD = false;

        #endregion

        #region "Obsoletos de la nueva notificación de correos"
        /// <summary>
        /// LogoCentro is marked XmlIgnore, so an XML serializer sees the image only in this byte
        /// form. The getter converts the current logo through the Bitmap TypeConverter.
        /// </summary>
        [BrowsableAttribute(false)]
        public byte[] Internal_LogoCentroBytes
        {
            get
            {
                return (byte[])TypeDescriptor.GetConverter(typeof(Bitmap)).ConvertTo(this.LogoCentro, typeof(byte[]));
            }
            set
            {
                // Null or empty input is ignored, so the existing or default logo is kept.
                if (value != null && value.Length > 0)
                {
                    // The MemoryStream stays undisposed because GDI+ needs an image's source
                    // stream to remain open for as long as the image lives.
                    this.LogoCentro = Image.FromStream(new MemoryStream(value));
                }
            }
        }
        #endregion
        #region Atributos
        [Browsable(false)]
        public bool InicializacionSistemaActivado
        {
            get { return _InicializacionSistemaActivado; }
            set { _InicializacionSistemaActivado = value; }
        }


        /// <summary>
        /// The getter always returns true and the setter discards whatever is assigned.
        /// </summary>
        [Browsable(false)]
        public static bool EsSistemaBRIMEVEX
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        #region "Idioma"
        [CategoryAttribute("Idioma")]
        public EnumIdioma Idioma
        {
            get { return _Idioma; }
            set { _Idioma = value; }
        }

        /// <summary>
        /// Builds a culture from the es-ES culture data and the ES region data, overrides its
        /// native and English names, and registers it on the machine. The .ldml file is written to
        /// the working directory after only the culture data is loaded, so the region and name
        /// changes are not in that file. Exceptions from both Save and Register are swallowed. If
        /// registration fails, for example because the culture already exists or the process lacks
        /// rights, no error is raised here.
        /// </summary>
        public static void CrearNuevaCustomCulture(String codigo, String nombreNativo, String nombreIngles)
        {
            CultureAndRegionInfoBuilder ciBuilder = null;
            ciBuilder = new CultureAndRegionInfoBuilder(codigo, CultureAndRegionModifiers.None);
            CultureInfo parent = new CultureInfo("es-ES");
            ciBuilder.LoadDataFromCultureInfo(parent);
            try
            {
                ciBuilder.Save(codigo + ".ldml");
            }
            catch
            {
            }

            //////////////CREACIÓN DE UNA NUEVA REGIÓN O CULTURA: 
            //*****USAR ISO_3166_1_CODE
            RegionInfo ri = new RegionInfo("ES");
            ciBuilder.LoadDataFromRegionInfo(ri);
            ciBuilder.RegionNativeName = nombreNativo;
            ciBuilder.RegionEnglishName = nombreIngles;
            ciBuilder.CultureNativeName = nombreNativo;
            try
            {
                ciBuilder.Register();
            }
            catch
            {

            }
        }


        /// <summary>
        /// Reads the configuration from the database and, unless Idioma is Por_Defecto, sets both
        /// the UI culture and the formatting culture of the current thread only. Any failure is
        /// swallowed and the thread keeps its previous cultures, whether it comes from the database
        /// or from an unknown or unregistered culture name.
        /// </summary>
        public static void EstablecerIdiomaSegunBD()
        {
            try
            {
                PGConfiguracionNucleo conf = PGConfiguracionNucleo.DeBD();

                if (conf.Idioma != EnumIdioma.Por_Defecto)
                {

                    // The enum name is the starting point, with underscores turned into hyphens.
                    // For example, x_es_HO becomes "x-es-HO", which then matches none of the
                    // short-code replacements below.
                    String culture = conf.Idioma.ToString().Replace("_", "-");
                    if (culture == "en") culture = "en-GB";

                    if (culture == "pt") culture = "pt-PT";

                    if (culture == "fr") culture = "fr-FR";

                    if (culture == "es") culture = "es-ES";

                    if (culture == "ca") culture = "ca-ES";

                    // The two custom cultures must be registered before new CultureInfo below can
                    // resolve their codes.
                    if (conf.Idioma == EnumIdioma.x_es_RE)
                    {
                        CrearNuevaCustomCulture("x-es-RE", "Español para Residencias", "Spanish for Residences");
                    }

                    if (conf.Idioma == EnumIdioma.x_es_HO)
                    {
                        CrearNuevaCustomCulture("x-es-HO", "Español para Hospitales", "Spanish for Hospitals");
                    }
                    // Only this thread is affected, so threads started elsewhere keep their own
                    // cultures.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region "InformaciónCentro"
        [CategoryAttribute("InformacionCentro")]
        [Obligatorio(true)]
        public String NombreCentro { get; set; }        
        [CategoryAttribute("InformacionCentro")]
        public String CIF { get; set; }
        [CategoryAttribute("InformacionCentro")]
        public String Direccion { get; set; }
        [CategoryAttribute("InformacionCentro")]
        public String Telefono { get; set; }
        [CategoryAttribute("InformacionCentro")]
        public String Fax { get; set; }
        [CategoryAttribute("InformacionCentro")]
        public String Email { get; set; }
        [CategoryAttribute("InformacionCentro")]
        public String Web { get; set; }
        #endregion

        #region "InformaciónCorporativa"
        /// <summary>
        /// XmlIgnore keeps the Image out of XML, and Internal_LogoCentroBytes carries it instead.
        /// The getter falls back to the resource logo when the field is null.
        /// </summary>
        [CategoryAttribute("InformacionCorporativa")]
        [XmlIgnore]
        [Obligatorio(true)]
        public Image LogoCentro
        {
            get
            {
                if (_LogoCentro == null)
                {
                    _LogoCentro = PelveBex.Properties.Resources.Logo_FENBENIA;
                }
                return _LogoCentro;
            }
            set
            {
                _LogoCentro = value;
            }
        }

        [CategoryAttribute("InformacionCorporativa")]
        [Color]
        public String Color1
        {
            get { return _Color1; }
            set { _Color1 = value; }
        }
        [CategoryAttribute("InformacionCorporativa")]
        [Color]
        public String Color2
        {
            get { return _Color2; }
            set { _Color2 = value; }
        }
        #endregion


        #region "ClienteServidor"               
        [CategoryAttribute("ClienteServidor")]
        public Int32 PuertoEscuchaCliente
        {
            get { return _PuertoEscuchaCliente; }
            set { _PuertoEscuchaCliente = value; }
        }
        [CategoryAttribute("ClienteServidor")]
        public PGDireccionTCP DireccionServidor
        {
            get { return _DireccionServidor; }
            set { _DireccionServidor = value; }
        }
        [CategoryAttribute("ClienteServidor")]
        public Int32 TSegundosComprobacionConexion
        {
            get { return _TSegundosComprobacionConexion; }
            set { _TSegundosComprobacionConexion = value; }
        }
        #endregion

        #region "ConfiguracionAvanzada"
        /// <summary>
        /// Validar rejects negative values.
        /// </summary>
        [CategoryAttribute("ConfiguracionAvanzada")]
        public Int32 MaxResultadosBuscador
        {
            get { return _MaxResultadosBuscador; }
            set { _MaxResultadosBuscador = value; }
        }
        [CategoryAttribute("ConfiguracionAvanzada")]
        public ConjuntoRecursos ConjuntoRecursosAUtilizar
        {
            get { return _ConjuntoRecursosAUtilizar; }
            set { _ConjuntoRecursosAUtilizar = value; }
        }
        #endregion

        #region "ConfiguracionAD"
        /// <summary>
        /// Esta opción se validará antes de entrar en la pantalla principal contra la contraseña que es posible atacar en la cadena LDAP donde se introduce el password
        /// </summary>
        [CategoryAttribute("ConfiguracionAD")]
        public bool ValidarPasswordAD
        {
            get { return _ValidarPasswordAD; }
            set { _ValidarPasswordAD = value; }
        }

        [Browsable(false)]
        [CategoryAttribute("ConfiguracionAD")]
        public String DominioAD
        {
            get { return _DominioAD; }
            set { _DominioAD = value; }
        }
        [CategoryAttribute("ConfiguracionAD")]
        public String LDAP_ActiveDirectory
        {
            get { return _LDAP_ActiveDirectory; }
            set { _LDAP_ActiveDirectory = value; }
        }

        [Browsable(false)]
        [CategoryAttribute("ConfiguracionAD")]
        public String LDAP_Server
        {
            get { return _LDAP_Server; }
            set { _LDAP_Server = value; }
        }
        #endregion

        #region "ActualizacionesAutomaticas"
        [CategoryAttribute("ZActualizacionesAutomaticas")]
        public bool ActualizacionAutomatica_Activacion
        {
            get { return _ActualizacionAutomatica_Activacion; }
            set { _ActualizacionAutomatica_Activacion = value; }
        }

        /// <summary>
        /// Indica la fecha hasta la que se actualizará el programa
        /// </summary>
        [CategoryAttribute("ZActualizacionesAutomaticas")]
        [FormatoFecha(PGFormatoFecha.Hora)]
        public DateTime ActualizacionAutomatica_Fecha
        {
            get { return _ActualizacionAutomatica_Fecha; }
            set { _ActualizacionAutomatica_Fecha = value; }
        }
        [CategoryAttribute("ZActualizacionesAutomaticas")]
        public String ActualizacionAutomatica_ServidorVersiones
        {
            get { return _ActualizacionAutomatica_ServidorVersiones; }
            set { _ActualizacionAutomatica_ServidorVersiones = value; }
        }
        /// <summary>
        /// Indica la ruta que apunta a la raíz del servidor desde la que se puede acceder al archivo "Ficheros.xml"
        /// </summary>
        [System.ComponentModel.Category("ZActualizacionesAutomaticas")]
        public String ActualizacionAutomatica_IIS
        {
            get { return _ActualizacionAutomatica_IIS; }
            set { _ActualizacionAutomatica_IIS = value; }
        }
        #endregion

        #region "Notificar por e-mail"
        /// <summary>
        /// Hidden from the property editor and kept as a plain read/write value alongside
        /// NumeroErroresParaEnviar.
        /// </summary>
        [Browsable(false)]
        public DateTime FechaUltimaNotificacion
        {
            get { return _FechaUltimaNotificacion; }
            set { _FechaUltimaNotificacion = value; }
        }
        [Browsable(false)]
        public Int32 NumeroErroresParaEnviar
        {
            get { return _NumeroErroresParaEnviar; }
            set { _NumeroErroresParaEnviar = value; }
        }

        /// <summary>
        /// Selects which of UnidadesNotificacion and HoraNotificacionDiaria Validar requires. See
        /// TipoPeriodicidad.
        /// </summary>
        [System.ComponentModel.Category("NaPeriodicidadNotificacion")]
        [Obligatorio(true)]
        public TipoPeriodicidad PeriodicidadNotificacion { get; set; } = TipoPeriodicidad.CadaXDias;

        /// <summary>
        /// Nullable so the value can be cleared. Validar then rejects null for both the hourly and
        /// the daily periodicity.
        /// </summary>
        [System.ComponentModel.Category("NaPeriodicidadNotificacion")]
        [Obligatorio(false)]
        [Min(1)]
        public int? UnidadesNotificacion { get; set; } = 1;

        /// <summary>
        /// Validar checks this value only when PeriodicidadNotificacion is CadaXDias.
        /// </summary>
        [System.ComponentModel.Category("NaPeriodicidadNotificacion")]
        [Obligatorio(false)]
        [Min(0), Max(23)]
        public int? HoraNotificacionDiaria { get; set; } = 2;

        [CategoryAttribute("NotificacionEmail")]
        public String UsuarioEmailOrigen
        {
            get { return _UsuarioEmailOrigen; }
            set { _UsuarioEmailOrigen = value; }
        }

        [CategoryAttribute("NotificacionEmail")]
        [Password]
        public String PasswordEmailOrigen
        {
            get { return _PasswordEmailOrigen; }
            set { _PasswordEmailOrigen = value; }
        }
        [CategoryAttribute("NotificacionEmail")]
        public String ServidorSMTP
        {
            get { return _ServidorSMTP; }
            set { _ServidorSMTP = value; }
        }
        [CategoryAttribute("NotificacionEmail")]
        public Int32 PuertoServidorSMTP
        {
            get { return _PuertoServidorSMTP; }
            set { _PuertoServidorSMTP = value; }
        }
        [CategoryAttribute("NotificacionEmail")]
        public String UsuarioServidorSMTP
        {
            get { return _UsuarioServidorSMTP; }
            set { _UsuarioServidorSMTP = value; }
        }
        [CategoryAttribute("NotificacionEmail")]
        public String EmailNotificacionDestino
        {
            get { return _EmailNotificacionDestino; }
            set { _EmailNotificacionDestino = value; }
        }

        [CategoryAttribute("NotificacionEmailErroresServidor")]
        public String EmailNotificacionErrorServidorDestino
        {
            get { return _EmailNotificacionErrorServidorDestino; }
            set { _EmailNotificacionErrorServidorDestino = value; }
        }
        #endregion

        #region "OpcionesAuditoria"
        [CategoryAttribute("OpcionesAuditoria")]
        public bool ActivarAuditoria
        {
            get { return _ActivarAuditoria; }
            set { _ActivarAuditoria = value; }
        }
        #endregion

        #region "Licencia Temporal/Definitiva"
        /// <summary>
        /// Packs the three XmlIgnore licence properties into the text "H;D;date" and returns it
        /// encrypted. H is the HayFechaValidacion flag, D is the LicenciasTemporalesDeshabilitadas
        /// flag, and each is written as "1" or "0". The date is FechaValidacion in "dd/MM/yyyy
        /// HH:mm". For example, a set validation date with temporary licences enabled gives "1;0;"
        /// followed by the formatted date. The setter reverses this.
        /// </summary>
        [Browsable(false)]
        public String CadenaComprobacionLicenciaTemporal
        {
            get
            {
                // The custom format's '/' and ':' separators are culture-sensitive. DateTime.Parse
                // in the setter also uses the current thread culture, which
                // EstablecerIdiomaSegunBD can change.
                String fecha = FechaValidacion.ToString("dd/MM/yyyy HH:mm");
                String campo = this.HayFechaValidacion ? "1" : "0";
                String campo2 = this.LicenciasTemporalesDeshabilitadas ? "1" : "0";

                String cadenaComprobacion = String.Format("{0};{1};{2}", campo, campo2, fecha);

                // The key lives in shared static state on PGProtectedConfigurationProvider. It is
                // filled in only when empty, which lets encryption work before any key has been
                // assigned, and the change affects every other user of that provider.
                if (String.IsNullOrEmpty(PGProtectedConfigurationProvider.CadenaClave))
                {
                    PGProtectedConfigurationProvider.CadenaClave = "<clave-configuracion>";
                }
                return PGProtectedConfigurationProvider.EncriptarTexto(cadenaComprobacion);
            }
            set
            {
                try
                {
                    if (String.IsNullOrEmpty(PGProtectedConfigurationProvider.CadenaClave))
                    {
                        PGProtectedConfigurationProvider.CadenaClave = "<clave-configuracion>";
                    }
                    // Any exception in this block resets all three licence fields to their
                    // defaults. Causes include text that cannot be decrypted, a string shorter
                    // than three characters and an unparsable date.
                    String texto = PGProtectedConfigurationProvider.DesencriptarTexto(value);

                    // Character 0 is the HayFechaValidacion flag, character 2 the
                    // LicenciasTemporalesDeshabilitadas flag, and the date starts at index 4,
                    // after "H;D;".
                    Char campo = texto[0];
                    if (campo == '1')
                    {
                        String fecha = texto.Substring(4);
                        this.HayFechaValidacion = true;
                        FechaValidacion = DateTime.Parse(fecha);
                    }
                    else
                    {
                        // Without a validation date, FechaValidacion goes back to the same fixed
                        // default that the property initializer uses.
                        this.HayFechaValidacion = false;
                        FechaValidacion = new DateTime(1970, 1, 1);
                    }

                    this.LicenciasTemporalesDeshabilitadas = texto[2] == '1' ? true : false;

                }
                catch (System.Exception)
                {
                    this.HayFechaValidacion = false;
                    FechaValidacion = new DateTime(1970, 1, 1);
                    this.LicenciasTemporalesDeshabilitadas = false;
                }
            }
        }

        /// <summary>
        /// These three properties are excluded from XML and survive storage only through
        /// CadenaComprobacionLicenciaTemporal.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool HayFechaValidacion { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public DateTime FechaValidacion { get; set; } = new DateTime(1970, 1, 1);

        [Browsable(false)]
        [XmlIgnore]
        public bool LicenciasTemporalesDeshabilitadas { get; set; }

        #endregion

        #region "SISINEN"

        [System.ComponentModel.CategoryAttribute("ZZSISINEN")]
        public String SisinenURL { get; set; } = "";

        [System.ComponentModel.CategoryAttribute("ZZSISINEN")]
        public String SisinenToken { get; set; } = "";


        /// <summary>
        /// Unlike the URL and token, which start as empty strings, the port has no initializer and
        /// starts at 0.
        /// </summary>
        [System.ComponentModel.CategoryAttribute("ZZSISINEN")]
        public Int32 SisinenPuerto { get; set; }
        #endregion

        #region "Multicentro"
        [CategoryAttribute("OpcionesMulticentro")]
        public bool EsMulticentro
        {
            get { return _EsMulticentro; }
            set { _EsMulticentro = value; }
        }

        [Browsable(false)]
        public Int32 IDImagenFondoPantallaCentro { get; set; }
        [Browsable(false)]
        public Int32 IDImagenSalvaPantallaCentro { get; set; }
        #endregion

        #region "IMPLICITOS"

         /// <summary>
         /// Throws a plain Exception carrying a localized resource message for the first rule that
         /// fails. The checks run in order: server IP, search result limit, Active Directory, then
         /// the notification schedule. It returns normally when every rule passes.
         /// </summary>
         public override void Validar()
         {
             if (this._DireccionServidor.IP == "" || this._DireccionServidor.IP == null)
             {
                 throw new Exception(Resources.ConfiguracionNucleo_NoPuedeDejarLaDireccionIPDelServidorVacia);
             }

            if (this._MaxResultadosBuscador < 0)
            {
                throw new Exception(Resources.ConfiguracionNucleo_ElCampoNpmeroMaximoDeResultadosDelBuscadorNoPu_Etc);
            }
             if (this._MaxResultadosBuscador > int.MaxValue)
             {
                 throw new Exception(Resources.ConfiguracionNucleo_ElCampoNpmeroMaximoDeResultadosDelBuscadorNoPu_Etc + Int32.MaxValue.ToString());
             }

            #region "Validar Password Contra AD"
            // Password validation against Active Directory cannot work without the LDAP string, so
            // the two settings are checked together.
            if (this._ValidarPasswordAD == true && String.IsNullOrEmpty(this._LDAP_ActiveDirectory))
            {
                throw new Exception(Resources.ParaValidarElPasswordContraActiveDirectoryDebeIntroducirCadenaLDAP);
            }
            #endregion


            #region "NOTIFICACIÓN POR CORREO"
            // Inmediato falls through both branches and needs neither UnidadesNotificacion nor
            // HoraNotificacionDiaria.
            if (this.PeriodicidadNotificacion == TipoPeriodicidad.CadaXHoras)
            {
                if (this.UnidadesNotificacion == null)
                {
                    throw new Exception(Resources.ErrorHorasNotificacionCorreo);
                }
            }
            else if(this.PeriodicidadNotificacion == TipoPeriodicidad.CadaXDias)
            {
                if (this.UnidadesNotificacion == null)
                {
                    throw new Exception(Resources.ErrorDiasNotificacionCorreo);
                }
                else if (this.HoraNotificacionDiaria == null)
                {
                    throw new Exception(Resources.ErrorHoraNotificacionCorreo);
                }
            }
            #endregion
         }

        #endregion


#endregion

        #region MÉTODOS
        /// <summary>
        /// Opens its own data context and reads the configuration row with ID 1. Every call queries
        /// the database again and returns a new object, and changes made to that object are not
        /// saved by this method. The cast throws InvalidCastException if the stored XML
        /// deserializes to another type.
        /// </summary>
        public static PGConfiguracionNucleo DeBD()
        {
            using (BD.BDDataContext dc = new BD.BDDataContext())
            {
                PGT_Configuracion conf = dc.PGT_Configuracions.FirstOrDefault(f => f.ID == 1);

                // On first run no row exists, so a default object is serialized to XML and
                // inserted as ID 1 before it is read back.
                if (conf == null)
                {
                    conf = new PGT_Configuracion();
                    PGConfiguracionNucleo nuevaConfig = new PGConfiguracionNucleo();
                    // New databases start with the new resource set, while the field's own default
                    // is ConjuntoRecursosAntiguo.
                    nuevaConfig.ConjuntoRecursosAUtilizar = ConjuntoRecursos.ConjuntoRecursosIPNuevo;
                    conf.Configuracion = XElement.Parse(nuevaConfig.Serializar());
                    conf.ID = 1;
                    dc.PGT_Configuracions.InsertOnSubmit(conf);
                    dc.SubmitChanges();
                }

                // A freshly inserted row also goes through this XML round trip, so the caller
                // always receives what is actually stored.
                return (PGConfiguracionNucleo)PGObjetoSerializableXML.Deserializar(conf.Configuracion.ToString());
            }
        }
        #endregion
    }
}
