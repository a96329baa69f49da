namespace PelveBex.Properties {
    using System;

    /// <summary>
    ///   Clase de recurso fuertemente tipada, para buscar cadenas traducidas, etc.
    /// </summary>
    // StronglyTypedResourceBuilder generó automáticamente esta clase
    // a través de una herramienta como ResGen o Visual Studio.
    // Para agregar o quitar un miembro, edite el archivo .ResX y, a continuación, vuelva a ejecutar ResGen
    // con la opción /str o recompile su proyecto de VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Devuelve la instancia de ResourceManager almacenada en caché utilizada por esta clase.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelveBex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Reemplaza la propiedad CurrentUICulture del subproceso actual para todas las
        ///   búsquedas de recursos mediante esta clase de recurso fuertemente tipada.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Abrir {
            get {
                object obj = ResourceManager.GetObject("Abrir", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Aceptar {
            get {
                object obj = ResourceManager.GetObject("Aceptar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Aleje del lector el resto de etiquetas que no desee leer.
        /// </summary>
        public static string AlejeDelLectorElRestoDeEtiquetasQueNoDeseeLeer {
            get {
                return ResourceManager.GetString("AlejeDelLectorElRestoDeEtiquetasQueNoDeseeLeer", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap AplicacionServidor {
            get {
                object obj = ResourceManager.GetObject("AplicacionServidor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Atención.
        /// </summary>
        public static string Atención {
            get {
                return ResourceManager.GetString("Atención", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bar_Chart {
            get {
                object obj = ResourceManager.GetObject("Bar_Chart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BloquearSesion {
            get {
                object obj = ResourceManager.GetObject("BloquearSesion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Buscar {
            get {
                object obj = ResourceManager.GetObject("Buscar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Buscar_mini {
            get {
                object obj = ResourceManager.GetObject("Buscar_mini", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Button_Play {
            get {
                object obj = ResourceManager.GetObject("Button_Play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Cancelar {
            get {
                object obj = ResourceManager.GetObject("Cancelar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap comment {
            get {
                object obj = ResourceManager.GetObject("comment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El campo Número máximo de resultados del buscador no puede ser negativo ni mayor que .
        /// </summary>
        public static string ConfiguracionNucleo_ElCampoNpmeroMaximoDeResultadosDelBuscadorNoPu_Etc {
            get {
                return ResourceManager.GetString("ConfiguracionNucleo_ElCampoNpmeroMaximoDeResultadosDelBuscadorNoPu_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No puede dejar la dirección IP del servidor vacía.
        /// </summary>
        public static string ConfiguracionNucleo_NoPuedeDejarLaDireccionIPDelServidorVacia {
            get {
                return ResourceManager.GetString("ConfiguracionNucleo_NoPuedeDejarLaDireccionIPDelServidorVacia", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Valor.
        /// </summary>
        public static string ControlCampoLista_Valor {
            get {
                return ResourceManager.GetString("ControlCampoLista_Valor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Delete {
            get {
                object obj = ResourceManager.GetObject("Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Editar {
            get {
                object obj = ResourceManager.GetObject("Editar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El fichero está en uso.
        /// </summary>
        public static string ElFicheroEstáEnUso {
            get {
                return ResourceManager.GetString("ElFicheroEstáEnUso", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Email {
            get {
                object obj = ResourceManager.GetObject("Email", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Error {
            get {
                object obj = ResourceManager.GetObject("Error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Debe indicar cada cuántos días se envía la notificación por correo.
        /// </summary>
        public static string ErrorDiasNotificacionCorreo {
            get {
                return ResourceManager.GetString("ErrorDiasNotificacionCorreo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Debe indicar la hora del día a la que se envía la notificación por correo.
        /// </summary>
        public static string ErrorHoraNotificacionCorreo {
            get {
                return ResourceManager.GetString("ErrorHoraNotificacionCorreo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Debe indicar cada cuántas horas se envía la notificación por correo.
        /// </summary>
        public static string ErrorHorasNotificacionCorreo {
            get {
                return ResourceManager.GetString("ErrorHorasNotificacionCorreo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como .
        /// </summary>
        public static string FContenedorCliente_1212 {
            get {
                return ResourceManager.GetString("FContenedorCliente_1212", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abriendo buscador.
        /// </summary>
        public static string FContenedorCliente_AbriendoBuscador {
            get {
                return ResourceManager.GetString("FContenedorCliente_AbriendoBuscador", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La conexión con el servidor ha cambiado. Revise los parámetros del servidor.
        /// </summary>
        public static string FContenedorCliente_CambioConexionServidor {
            get {
                return ResourceManager.GetString("FContenedorCliente_CambioConexionServidor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Comprobando conexión con el servidor.
        /// </summary>
        public static string FContenedorCliente_ComprobandoConexionServidor {
            get {
                return ResourceManager.GetString("FContenedorCliente_ComprobandoConexionServidor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Comprobando la base de datos.
        /// </summary>
        public static string FContenedorCliente_ComprobarBD {
            get {
                return ResourceManager.GetString("FContenedorCliente_ComprobarBD", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Comprobando la licencia.
        /// </summary>
        public static string FContenedorCliente_ComprobarLicencia {
            get {
                return ResourceManager.GetString("FContenedorCliente_ComprobarLicencia", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error al enviar el informe.
        /// </summary>
        public static string FContenedorCliente_ErrorEnvioInforme {
            get {
                return ResourceManager.GetString("FContenedorCliente_ErrorEnvioInforme", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No ha sido posible conectar con el servidor. Revise los parámetros del servidor.
        /// </summary>
        public static string FContenedorCliente_ImposibleConexion {
            get {
                return ResourceManager.GetString("FContenedorCliente_ImposibleConexion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Parámetros del servidor.
        /// </summary>
        public static string FContenedorCliente_ParametrosServidor {
            get {
                return ResourceManager.GetString("FContenedorCliente_ParametrosServidor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Sin conexión con el servidor: algunas funciones no están disponibles.
        /// </summary>
        public static string FContenedorCliente_VentanaSinServidor {
            get {
                return ResourceManager.GetString("FContenedorCliente_VentanaSinServidor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La configuración del servicio se ha modificado. ¿Desea reiniciar el servicio para aplicarla?.
        /// </summary>
        public static string FContenedorServicio_ConfiguracionServicioModificada {
            get {
                return ResourceManager.GetString("FContenedorServicio_ConfiguracionServicioModificada", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El servicio no se ha iniciado.
        /// </summary>
        public static string FContenedorServido_ServicioNoIniciado {
            get {
                return ResourceManager.GetString("FContenedorServido_ServicioNoIniciado", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Actualizando clases.
        /// </summary>
        public static string FContenedorServidor_ActualizandoClases {
            get {
                return ResourceManager.GetString("FContenedorServidor_ActualizandoClases", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Actualizando clases de servicio.
        /// </summary>
        public static string FContenedorServidor_ActualizandoClasesServicio {
            get {
                return ResourceManager.GetString("FContenedorServidor_ActualizandoClasesServicio", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como ¿Desea cerrar el servidor? Se finalizarán todos los servicios.
        /// </summary>
        public static string FContenedorServidor_ConfirmarSalir {
            get {
                return ResourceManager.GetString("FContenedorServidor_ConfirmarSalir", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Ficheros CSV.
        /// </summary>
        public static string FicherosCSV {
            get {
                return ResourceManager.GetString("FicherosCSV", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FlechaAbajo {
            get {
                object obj = ResourceManager.GetObject("FlechaAbajo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FlechaArriba {
            get {
                object obj = ResourceManager.GetObject("FlechaArriba", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FlechaDerecha {
            get {
                object obj = ResourceManager.GetObject("FlechaDerecha", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FlechaIzquierda {
            get {
                object obj = ResourceManager.GetObject("FlechaIzquierda", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No.
        /// </summary>
        public static string GestorClase_CampoSiNo_No {
            get {
                return ResourceManager.GetString("GestorClase_CampoSiNo_No", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Sí.
        /// </summary>
        public static string GestorClase_CampoSiNo_Si {
            get {
                return ResourceManager.GetString("GestorClase_CampoSiNo_Si", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Varios.
        /// </summary>
        public static string GestorClase_CategoriaVarios {
            get {
                return ResourceManager.GetString("GestorClase_CategoriaVarios", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El campo '{0}' no contiene una dirección IP correcta.
        /// </summary>
        public static string GestorClase_DireccionIPincorrecta {
            get {
                return ResourceManager.GetString("GestorClase_DireccionIPincorrecta", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El campo '{0}' no contiene una dirección MAC correcta.
        /// </summary>
        public static string GestorClase_DireccionMACincorrecta {
            get {
                return ResourceManager.GetString("GestorClase_DireccionMACincorrecta", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El campo '{0}' contiene valores incorrectos.
        /// </summary>
        public static string GestorClase_ElCampoContieneValoresIncorrectos {
            get {
                return ResourceManager.GetString("GestorClase_ElCampoContieneValoresIncorrectos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El formato del campo '{0}' es incorrecto.
        /// </summary>
        public static string GestorClase_FormatoCampoIncorrecto {
            get {
                return ResourceManager.GetString("GestorClase_FormatoCampoIncorrecto", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El campo '{0}' es obligatorio.
        /// </summary>
        public static string GestorClase_Obligatorio {
            get {
                return ResourceManager.GetString("GestorClase_Obligatorio", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El valor del campo '{0}' es incorrecto.
        /// </summary>
        public static string GestorClase_ValorIncorrecto {
            get {
                return ResourceManager.GetString("GestorClase_ValorIncorrecto", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El valor del campo '{0}' supera el máximo permitido ({1}).
        /// </summary>
        public static string GestorClase_ValorMaximoSuperado {
            get {
                return ResourceManager.GetString("GestorClase_ValorMaximoSuperado", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El valor del campo '{0}' es inferior al mínimo permitido ({1}).
        /// </summary>
        public static string GestorClase_ValorMinimoSuperado {
            get {
                return ResourceManager.GetString("GestorClase_ValorMinimoSuperado", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Guardar información en fichero CSV.
        /// </summary>
        public static string GuardarInformaciónEnFicheroCSV {
            get {
                return ResourceManager.GetString("GuardarInformaciónEnFicheroCSV", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Inicio {
            get {
                object obj = ResourceManager.GetObject("Inicio", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Login {
            get {
                object obj = ResourceManager.GetObject("Login", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Logo_FENBENIA {
            get {
                object obj = ResourceManager.GetObject("Logo_FENBENIA", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Lupa {
            get {
                object obj = ResourceManager.GetObject("Lupa", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Abrir {
            get {
                object obj = ResourceManager.GetObject("MI_Abrir", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_AccionGenerica {
            get {
                object obj = ResourceManager.GetObject("MI_AccionGenerica", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Asignar {
            get {
                object obj = ResourceManager.GetObject("MI_Asignar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Añadir {
            get {
                object obj = ResourceManager.GetObject("MI_Añadir", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Bloquear {
            get {
                object obj = ResourceManager.GetObject("MI_Bloquear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Buscar {
            get {
                object obj = ResourceManager.GetObject("MI_Buscar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Configurar {
            get {
                object obj = ResourceManager.GetObject("MI_Configurar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Desasignar {
            get {
                object obj = ResourceManager.GetObject("MI_Desasignar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Editar {
            get {
                object obj = ResourceManager.GetObject("MI_Editar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Eliminar {
            get {
                object obj = ResourceManager.GetObject("MI_Eliminar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Informar {
            get {
                object obj = ResourceManager.GetObject("MI_Informar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Informe {
            get {
                object obj = ResourceManager.GetObject("MI_Informe", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Intercambiar {
            get {
                object obj = ResourceManager.GetObject("MI_Intercambiar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Preguntar {
            get {
                object obj = ResourceManager.GetObject("MI_Preguntar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MI_Verificar {
            get {
                object obj = ResourceManager.GetObject("MI_Verificar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Nuevo {
            get {
                object obj = ResourceManager.GetObject("Nuevo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Para validar el password contra Active Directory debe introducir la cadena LDAP.
        /// </summary>
        public static string ParaValidarElPasswordContraActiveDirectoryDebeIntroducirCadenaLDAP {
            get {
                return ResourceManager.GetString("ParaValidarElPasswordContraActiveDirectoryDebeIntroducirCadenaLDAP", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PeticionDatos {
            get {
                object obj = ResourceManager.GetObject("PeticionDatos", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abrir elemento.
        /// </summary>
        public static string PGBuscador_AbrirElemento {
            get {
                return ResourceManager.GetString("PGBuscador_AbrirElemento", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como acaba por.
        /// </summary>
        public static string PGBuscador_AcabaPor {
            get {
                return ResourceManager.GetString("PGBuscador_AcabaPor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como alguno de.
        /// </summary>
        public static string PGBuscador_Alguno {
            get {
                return ResourceManager.GetString("PGBuscador_Alguno", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Buscador.
        /// </summary>
        public static string PGBuscador_Buscador {
            get {
                return ResourceManager.GetString("PGBuscador_Buscador", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Cargando resultados.
        /// </summary>
        public static string PGBuscador_CargandoResultados {
            get {
                return ResourceManager.GetString("PGBuscador_CargandoResultados", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como comienza por.
        /// </summary>
        public static string PGBuscador_ComienzaPor {
            get {
                return ResourceManager.GetString("PGBuscador_ComienzaPor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como contiene.
        /// </summary>
        public static string PGBuscador_Contiene {
            get {
                return ResourceManager.GetString("PGBuscador_Contiene", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como con valor.
        /// </summary>
        public static string PGBuscador_ConValor {
            get {
                return ResourceManager.GetString("PGBuscador_ConValor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Cualquier campo contiene.
        /// </summary>
        public static string PGBuscador_CualquierCampoContiene {
            get {
                return ResourceManager.GetString("PGBuscador_CualquierCampoContiene", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Muestra los resultados como un informe listo para imprimir o exportar.
        /// </summary>
        public static string PGBuscador_DescripcionModoReport {
            get {
                return ResourceManager.GetString("PGBuscador_DescripcionModoReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Muestra los resultados en una tabla.
        /// </summary>
        public static string PGBuscador_DescripcionModoTabla {
            get {
                return ResourceManager.GetString("PGBuscador_DescripcionModoTabla", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como desde.
        /// </summary>
        public static string PGBuscador_Desde {
            get {
                return ResourceManager.GetString("PGBuscador_Desde", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como elemento encontrado.
        /// </summary>
        public static string PGBuscador_ElementoEncontrado {
            get {
                return ResourceManager.GetString("PGBuscador_ElementoEncontrado", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como elementos encontrados.
        /// </summary>
        public static string PGBuscador_ElementosEncontrados {
            get {
                return ResourceManager.GetString("PGBuscador_ElementosEncontrados", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como en el rango.
        /// </summary>
        public static string PGBuscador_EnElRango {
            get {
                return ResourceManager.GetString("PGBuscador_EnElRango", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como entre.
        /// </summary>
        public static string PGBuscador_Entre {
            get {
                return ResourceManager.GetString("PGBuscador_Entre", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error.
        /// </summary>
        public static string PGBuscador_Error {
            get {
                return ResourceManager.GetString("PGBuscador_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No se puede imprimir un informe vacío.
        /// </summary>
        public static string PGBuscador_ErrorImprimiendoInformeVacio {
            get {
                return ResourceManager.GetString("PGBuscador_ErrorImprimiendoInformeVacio", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como hasta.
        /// </summary>
        public static string PGBuscador_Hasta {
            get {
                return ResourceManager.GetString("PGBuscador_Hasta", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como igual a.
        /// </summary>
        public static string PGBuscador_IgualA {
            get {
                return ResourceManager.GetString("PGBuscador_IgualA", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como mayor o igual que.
        /// </summary>
        public static string PGBuscador_MayorOIgualQue {
            get {
                return ResourceManager.GetString("PGBuscador_MayorOIgualQue", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como mayor que.
        /// </summary>
        public static string PGBuscador_MayorQue {
            get {
                return ResourceManager.GetString("PGBuscador_MayorQue", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como menor o igual que.
        /// </summary>
        public static string PGBuscador_MenorOIgualQue {
            get {
                return ResourceManager.GetString("PGBuscador_MenorOIgualQue", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como menor que.
        /// </summary>
        public static string PGBuscador_MenorQue {
            get {
                return ResourceManager.GetString("PGBuscador_MenorQue", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Este modo de visualización no permite abrir elementos.
        /// </summary>
        public static string PGBuscador_ModoVisualizacionSinElementos {
            get {
                return ResourceManager.GetString("PGBuscador_ModoVisualizacionSinElementos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Informe.
        /// </summary>
        public static string PGBuscador_NombreModoReport {
            get {
                return ResourceManager.GetString("PGBuscador_NombreModoReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Tabla.
        /// </summary>
        public static string PGBuscador_NombreModoTabla {
            get {
                return ResourceManager.GetString("PGBuscador_NombreModoTabla", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No se puede imprimir el informe en este momento. Espere a que termine de generarse.
        /// </summary>
        public static string PGBuscador_NoSePuedeImprimirInforme {
            get {
                return ResourceManager.GetString("PGBuscador_NoSePuedeImprimirInforme", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como o.
        /// </summary>
        public static string PGBuscador_O {
            get {
                return ResourceManager.GetString("PGBuscador_O", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Resultados.
        /// </summary>
        public static string PGBuscador_PanelResultados {
            get {
                return ResourceManager.GetString("PGBuscador_PanelResultados", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como sin valor.
        /// </summary>
        public static string PGBuscador_SinValor {
            get {
                return ResourceManager.GetString("PGBuscador_SinValor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Trabajadores.
        /// </summary>
        public static string PGBuscador_Trabajadores {
            get {
                return ResourceManager.GetString("PGBuscador_Trabajadores", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como y.
        /// </summary>
        public static string PGBuscador_Y {
            get {
                return ResourceManager.GetString("PGBuscador_Y", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Nombre.
        /// </summary>
        public static string PGControlBusqueda_CampoListaNombre {
            get {
                return ResourceManager.GetString("PGControlBusqueda_CampoListaNombre", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Editar lista de elementos.
        /// </summary>
        public static string PGControlBusqueda_EditarListaElementos {
            get {
                return ResourceManager.GetString("PGControlBusqueda_EditarListaElementos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Lista de valores.
        /// </summary>
        public static string PGControlBusqueda_ListaValores {
            get {
                return ResourceManager.GetString("PGControlBusqueda_ListaValores", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abortar.
        /// </summary>
        public static string PGControlServicio_Abortar {
            get {
                return ResourceManager.GetString("PGControlServicio_Abortar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Activo.
        /// </summary>
        public static string PGControlServicio_Activo {
            get {
                return ResourceManager.GetString("PGControlServicio_Activo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Configuración del servicio.
        /// </summary>
        public static string PGControlServicio_ConfiguracionDelServicio {
            get {
                return ResourceManager.GetString("PGControlServicio_ConfiguracionDelServicio", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Configuración incorrecta.
        /// </summary>
        public static string PGControlServicio_ConfiguracionIncorrecta {
            get {
                return ResourceManager.GetString("PGControlServicio_ConfiguracionIncorrecta", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error grave.
        /// </summary>
        public static string PGControlServicio_ErrorGrave {
            get {
                return ResourceManager.GetString("PGControlServicio_ErrorGrave", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Finalizando.
        /// </summary>
        public static string PGControlServicio_Finalizando {
            get {
                return ResourceManager.GetString("PGControlServicio_Finalizando", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Iniciando.
        /// </summary>
        public static string PGControlServicio_Iniciando {
            get {
                return ResourceManager.GetString("PGControlServicio_Iniciando", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No se ha encontrado el registro asociado a la configuración del servicio en la base de datos.
        /// </summary>
        public static string PGControlServicio_NoSeHaEncontradoElRegistroAsociadoALaConfigura_Etc {
            get {
                return ResourceManager.GetString("PGControlServicio_NoSeHaEncontradoElRegistroAsociadoALaConfigura_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No se ha encontrado el registro asociado al servicio en la base de datos.
        /// </summary>
        public static string PGControlServicio_NoSeHaEncontradoElRegistroAsociadoAlServicioEn_Etc {
            get {
                return ResourceManager.GetString("PGControlServicio_NoSeHaEncontradoElRegistroAsociadoAlServicioEn_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Parado.
        /// </summary>
        public static string PGControlServicio_Parado {
            get {
                return ResourceManager.GetString("PGControlServicio_Parado", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Gestión de elementos.
        /// </summary>
        public static string PGDataGridEnPanel_GestionDeElementos {
            get {
                return ResourceManager.GetString("PGDataGridEnPanel_GestionDeElementos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Intercambia la fila seleccionada con la fila inferior.
        /// </summary>
        public static string PGDataGridEnPanel_IntercambiaLaFilaSeleccionadaConLaFilaInferior {
            get {
                return ResourceManager.GetString("PGDataGridEnPanel_IntercambiaLaFilaSeleccionadaConLaFilaInferior", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Intercambia la fila seleccionada con la fila superior.
        /// </summary>
        public static string PGDataGridEnPanel_IntercambiaLaFilaSeleccionadaConLaFilaSuperior {
            get {
                return ResourceManager.GetString("PGDataGridEnPanel_IntercambiaLaFilaSeleccionadaConLaFilaSuperior", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Continuar sesión.
        /// </summary>
        public static string PGDialogoLogin_ContinuarSesion {
            get {
                return ResourceManager.GetString("PGDialogoLogin_ContinuarSesion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Iniciar sesión.
        /// </summary>
        public static string PGDialogoLogin_IniciarSesion {
            get {
                return ResourceManager.GetString("PGDialogoLogin_IniciarSesion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Inicio de sesión.
        /// </summary>
        public static string PGDialogoLogin_InicioSesion {
            get {
                return ResourceManager.GetString("PGDialogoLogin_InicioSesion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Introduzca su contraseña para continuar.
        /// </summary>
        public static string PGDialogoLogin_IntroducirContraseñaContinuar {
            get {
                return ResourceManager.GetString("PGDialogoLogin_IntroducirContraseñaContinuar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Introduzca su usuario y contraseña.
        /// </summary>
        public static string PGDialogoLogin_IntroducirUsuario {
            get {
                return ResourceManager.GetString("PGDialogoLogin_IntroducirUsuario", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Sesión bloqueada.
        /// </summary>
        public static string PGDialogoLogin_SesionBloqueada {
            get {
                return ResourceManager.GetString("PGDialogoLogin_SesionBloqueada", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Sesión bloqueada por.
        /// </summary>
        public static string PGDialogoLogin_SesionBloquedaPor {
            get {
                return ResourceManager.GetString("PGDialogoLogin_SesionBloquedaPor", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Debe introducir el usuario y la contraseña.
        /// </summary>
        public static string PGDialogoLogin_UsuarioVacio {
            get {
                return ResourceManager.GetString("PGDialogoLogin_UsuarioVacio", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Finalizar.
        /// </summary>
        public static string PGDialogoModal_BotonFinalizar {
            get {
                return ResourceManager.GetString("PGDialogoModal_BotonFinalizar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Siguiente.
        /// </summary>
        public static string PGDialogoModal_BotonSiguiente {
            get {
                return ResourceManager.GetString("PGDialogoModal_BotonSiguiente", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Introducir información.
        /// </summary>
        public static string PGDialogoModal_IntroducirInformacion {
            get {
                return ResourceManager.GetString("PGDialogoModal_IntroducirInformacion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Preparado.
        /// </summary>
        public static string PGFContenedorCliente_Preparado {
            get {
                return ResourceManager.GetString("PGFContenedorCliente_Preparado", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abortar servicios.
        /// </summary>
        public static string PGFContenedorServidor_AbortarServicios {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_AbortarServicios", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Conectando con el actualizador de versiones remoto.
        /// </summary>
        public static string PGFContenedorServidor_ConectandoConActualizadorDeVersionesRemoto {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_ConectandoConActualizadorDeVersionesRemoto", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Conexión con la base de datos fallida. El servidor se cerrará.
        /// </summary>
        public static string PGFContenedorServidor_ConexionConBaseDeDatosFallidaElServidorSeCerra_Etc {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_ConexionConBaseDeDatosFallidaElServidorSeCerra_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Creando servicios.
        /// </summary>
        public static string PGFContenedorServidor_CreandoServicios {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_CreandoServicios", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Finalizando servicios.
        /// </summary>
        public static string PGFContenedorServidor_FinalizandoServicios {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_FinalizandoServicios", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Iniciando servicio.
        /// </summary>
        public static string PGFContenedorServidor_IniciandoServicio {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_IniciandoServicio", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La operación no se ha podido realizar debido al siguiente error.
        /// </summary>
        public static string PGFContenedorServidor_LaOperacionNoSeHaPodidoRealizarDebidoAlSiguien_Etc {
            get {
                return ResourceManager.GetString("PGFContenedorServidor_LaOperacionNoSeHaPodidoRealizarDebidoAlSiguien_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Capturar.
        /// </summary>
        public static string PGImportarImagen_Capturar {
            get {
                return ResourceManager.GetString("PGImportarImagen_Capturar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error al leer el archivo '{0}'.
        /// </summary>
        public static string PGImportarImagen_ErrorArchivo {
            get {
                return ResourceManager.GetString("PGImportarImagen_ErrorArchivo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No se ha podido capturar la imagen.
        /// </summary>
        public static string PGImportarImagen_ErrorCaptura {
            get {
                return ResourceManager.GetString("PGImportarImagen_ErrorCaptura", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error al importar la imagen.
        /// </summary>
        public static string PGImportarImagen_ErrorImportar {
            get {
                return ResourceManager.GetString("PGImportarImagen_ErrorImportar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Imágenes.
        /// </summary>
        public static string PGImportarImagen_Imagenes {
            get {
                return ResourceManager.GetString("PGImportarImagen_Imagenes", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El portapapeles no contiene una imagen.
        /// </summary>
        public static string PGImportarImagen_NoDatos {
            get {
                return ResourceManager.GetString("PGImportarImagen_NoDatos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PGMessageBox_Aviso {
            get {
                object obj = ResourceManager.GetObject("PGMessageBox_Aviso", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PGMessageBox_Error {
            get {
                object obj = ResourceManager.GetObject("PGMessageBox_Error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PGMessageBox_Excepcion {
            get {
                object obj = ResourceManager.GetObject("PGMessageBox_Excepcion", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PGMessageBox_Info {
            get {
                object obj = ResourceManager.GetObject("PGMessageBox_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PGMessageBox_Pregunta {
            get {
                object obj = ResourceManager.GetObject("PGMessageBox_Pregunta", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Aceptar.
        /// </summary>
        public static string PGMessageBox_TextoAceptar {
            get {
                return ResourceManager.GetString("PGMessageBox_TextoAceptar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Cancelar.
        /// </summary>
        public static string PGMessageBox_TextoCancelar {
            get {
                return ResourceManager.GetString("PGMessageBox_TextoCancelar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No.
        /// </summary>
        public static string PGMessageBox_TextoNo {
            get {
                return ResourceManager.GetString("PGMessageBox_TextoNo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Sí.
        /// </summary>
        public static string PGMessageBox_TextoSi {
            get {
                return ResourceManager.GetString("PGMessageBox_TextoSi", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La licencia actual indica una MAC diferente a la del servidor. La aplicación se cargará sin módulos.
        /// </summary>
        public static string PGModulo_LaLicenciaActualIndicaUnaMACDiferenteALaDelSer_Etc {
            get {
                return ResourceManager.GetString("PGModulo_LaLicenciaActualIndicaUnaMACDiferenteALaDelSer_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La licencia actual no es válida. La aplicación se cargará sin módulos.
        /// </summary>
        public static string PGModulo_LaLicenciaActualNoEsValidaLaAplicacionSeCargar_Etc {
            get {
                return ResourceManager.GetString("PGModulo_LaLicenciaActualNoEsValidaLaAplicacionSeCargar_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La licencia actual tiene un formato erróneo. La aplicación se cargará sin módulos.
        /// </summary>
        public static string PGModulo_LaLicenciaActualTieneUnFormatoErroneoLaAplicac_Etc {
            get {
                return ResourceManager.GetString("PGModulo_LaLicenciaActualTieneUnFormatoErroneoLaAplicac_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como La llave de seguridad USB no está conectada al equipo o no es válida. La aplicación se cargará sin módulos.
        /// </summary>
        public static string PGModulo_LaLlaveDeSeguridadUSBNoEstaConectadaAlEquipoOB_Etc {
            get {
                return ResourceManager.GetString("PGModulo_LaLlaveDeSeguridadUSBNoEstaConectadaAlEquipoOB_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Aplicación.
        /// </summary>
        public static string PGNotificador_Aplicacion {
            get {
                return ResourceManager.GetString("PGNotificador_Aplicacion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Pila de llamadas.
        /// </summary>
        public static string PGNotificador_CALLSTACK {
            get {
                return ResourceManager.GetString("PGNotificador_CALLSTACK", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Contenido.
        /// </summary>
        public static string PGNotificador_CONTENIDO {
            get {
                return ResourceManager.GetString("PGNotificador_CONTENIDO", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Contexto.
        /// </summary>
        public static string PGNotificador_CONTEXTO {
            get {
                return ResourceManager.GetString("PGNotificador_CONTEXTO", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Datos.
        /// </summary>
        public static string PGNotificador_DATA {
            get {
                return ResourceManager.GetString("PGNotificador_DATA", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Excepción.
        /// </summary>
        public static string PGNotificador_EXCEPCION {
            get {
                return ResourceManager.GetString("PGNotificador_EXCEPCION", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Fecha.
        /// </summary>
        public static string PGNotificador_Fecha {
            get {
                return ResourceManager.GetString("PGNotificador_Fecha", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Mejora.
        /// </summary>
        public static string PGNotificador_Mejora {
            get {
                return ResourceManager.GetString("PGNotificador_Mejora", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Mensaje.
        /// </summary>
        public static string PGNotificador_Mensaje {
            get {
                return ResourceManager.GetString("PGNotificador_Mensaje", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Método.
        /// </summary>
        public static string PGNotificador_Metodo {
            get {
                return ResourceManager.GetString("PGNotificador_Metodo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Módulo.
        /// </summary>
        public static string PGNotificador_Modulo {
            get {
                return ResourceManager.GetString("PGNotificador_Modulo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Notificación de la plataforma asistencial .
        /// </summary>
        public static string PGNotificador_NotificacionPlataformaAsistencial {
            get {
                return ResourceManager.GetString("PGNotificador_NotificacionPlataformaAsistencial", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Observaciones del usuario.
        /// </summary>
        public static string PGNotificador_OBSERVACIONESUSUARIO {
            get {
                return ResourceManager.GetString("PGNotificador_OBSERVACIONESUSUARIO", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Origen.
        /// </summary>
        public static string PGNotificador_ORIGEN {
            get {
                return ResourceManager.GetString("PGNotificador_ORIGEN", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Responsable.
        /// </summary>
        public static string PGNotificador_Responsable {
            get {
                return ResourceManager.GetString("PGNotificador_Responsable", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Tipo.
        /// </summary>
        public static string PGNotificador_Tipo {
            get {
                return ResourceManager.GetString("PGNotificador_Tipo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Categoría.
        /// </summary>
        public static string PGVentana_Categoria {
            get {
                return ResourceManager.GetString("PGVentana_Categoria", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como ¿Desea eliminar el elemento?.
        /// </summary>
        public static string PGVentana_ConfirmacionEliminar {
            get {
                return ResourceManager.GetString("PGVentana_ConfirmacionEliminar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como El elemento seleccionado ya no existe en la base de datos.
        /// </summary>
        public static string PGVentana_ElElementoSeleccionadoYaNoExisteEnLaBaseDeDato_Etc {
            get {
                return ResourceManager.GetString("PGVentana_ElElementoSeleccionadoYaNoExisteEnLaBaseDeDato_Etc", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como No hay elementos seleccionados para eliminar.
        /// </summary>
        public static string PGVentana_EliminarSinElementosSeleccionados {
            get {
                return ResourceManager.GetString("PGVentana_EliminarSinElementosSeleccionados", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error al guardar.
        /// </summary>
        public static string PGVentana_ErrorAlGuardar {
            get {
                return ResourceManager.GetString("PGVentana_ErrorAlGuardar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error al eliminar.
        /// </summary>
        public static string PGVentana_ErrorEliminar {
            get {
                return ResourceManager.GetString("PGVentana_ErrorEliminar", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Errores generales.
        /// </summary>
        public static string PGVentana_ErroresGenerales {
            get {
                return ResourceManager.GetString("PGVentana_ErroresGenerales", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abrir elementos.
        /// </summary>
        public static string PGVentana_MenuAbrirElementos {
            get {
                return ResourceManager.GetString("PGVentana_MenuAbrirElementos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abre los elementos seleccionados en su formulario.
        /// </summary>
        public static string PGVentana_MenuAbrirElementos_D {
            get {
                return ResourceManager.GetString("PGVentana_MenuAbrirElementos_D", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abrir ficha .
        /// </summary>
        public static string PGVentana_MenuAbrirFicha {
            get {
                return ResourceManager.GetString("PGVentana_MenuAbrirFicha", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Abre la ficha del elemento relacionado.
        /// </summary>
        public static string PGVentana_MenuAbrirFicha_D {
            get {
                return ResourceManager.GetString("PGVentana_MenuAbrirFicha_D", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Acciones del módulo.
        /// </summary>
        public static string PGVentana_MenuAccionesModulo {
            get {
                return ResourceManager.GetString("PGVentana_MenuAccionesModulo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Elementos relacionados.
        /// </summary>
        public static string PGVentana_MenuElementosRelacionados {
            get {
                return ResourceManager.GetString("PGVentana_MenuElementosRelacionados", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Eliminar elementos.
        /// </summary>
        public static string PGVentana_MenuEliminarElementos {
            get {
                return ResourceManager.GetString("PGVentana_MenuEliminarElementos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Elimina los elementos seleccionados de la base de datos.
        /// </summary>
        public static string PGVentana_MenuEliminarElementos_D {
            get {
                return ResourceManager.GetString("PGVentana_MenuEliminarElementos_D", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Nº de errores.
        /// </summary>
        public static string PGVentana_NDeErrores {
            get {
                return ResourceManager.GetString("PGVentana_NDeErrores", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Nuevo.
        /// </summary>
        public static string PGVentana_Nuevo {
            get {
                return ResourceManager.GetString("PGVentana_Nuevo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Hay cambios sin guardar que se perderán. ¿Desea continuar?.
        /// </summary>
        public static string PGVentana_PreguntaCambiosNoGuardados {
            get {
                return ResourceManager.GetString("PGVentana_PreguntaCambiosNoGuardados", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como ¿Desea continuar eliminando el resto de elementos?.
        /// </summary>
        public static string PGVentana_PreguntaContinuarEliminacion {
            get {
                return ResourceManager.GetString("PGVentana_PreguntaContinuarEliminacion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como ¿Desea eliminar el elemento seleccionado?.
        /// </summary>
        public static string PGVentana_PreguntaEliminarElemento {
            get {
                return ResourceManager.GetString("PGVentana_PreguntaEliminarElemento", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como ¿Desea eliminar los elementos seleccionados?.
        /// </summary>
        public static string PGVentana_PreguntaEliminarElementos {
            get {
                return ResourceManager.GetString("PGVentana_PreguntaEliminarElementos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como ¿Desea guardar los cambios?.
        /// </summary>
        public static string PGVentana_PreguntaGuardarCambios {
            get {
                return ResourceManager.GetString("PGVentana_PreguntaGuardarCambios", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Buscando datos.
        /// </summary>
        public static string PGVentanaBuscador_BuscandoDatos {
            get {
                return ResourceManager.GetString("PGVentanaBuscador_BuscandoDatos", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Formulario.
        /// </summary>
        public static string PGVentanaBuscador_Formulario {
            get {
                return ResourceManager.GetString("PGVentanaBuscador_Formulario", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Enviando.
        /// </summary>
        public static string PGVentanaError_Enviando {
            get {
                return ResourceManager.GetString("PGVentanaError_Enviando", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Enviar informe de errores a Fenbenia.
        /// </summary>
        public static string PGVentanaError_EnviarInformeDeErroresAFenbenia {
            get {
                return ResourceManager.GetString("PGVentanaError_EnviarInformeDeErroresAFenbenia", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Descripción.
        /// </summary>
        public static string PGVisorInformes_TextoDescripcion {
            get {
                return ResourceManager.GetString("PGVisorInformes_TextoDescripcion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Página.
        /// </summary>
        public static string PGVisorInformes_TextoNPagina {
            get {
                return ResourceManager.GetString("PGVisorInformes_TextoNPagina", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Parámetros de búsqueda.
        /// </summary>
        public static string PGVisorInformes_TextoParametrosBuscador {
            get {
                return ResourceManager.GetString("PGVisorInformes_TextoParametrosBuscador", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Parámetros del informe.
        /// </summary>
        public static string PGVisorInformes_TextoParametrosInforme {
            get {
                return ResourceManager.GetString("PGVisorInformes_TextoParametrosInforme", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Resultados.
        /// </summary>
        public static string PGVisorInformes_TextoTabla {
            get {
                return ResourceManager.GetString("PGVisorInformes_TextoTabla", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Total de elementos.
        /// </summary>
        public static string PGVisorInformes_TextoTotales {
            get {
                return ResourceManager.GetString("PGVisorInformes_TextoTotales", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Se han leído varias etiquetas simultáneamente.
        /// </summary>
        public static string SeHanLeídoVariasEtiquetasSimultáneamente {
            get {
                return ResourceManager.GetString("SeHanLeídoVariasEtiquetasSimultáneamente", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Se ha producido un error guardando el fichero CSV.
        /// </summary>
        public static string SeHaProducidoUnErrorGuardandoElFicheroCSV {
            get {
                return ResourceManager.GetString("SeHaProducidoUnErrorGuardandoElFicheroCSV", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TablaResultados {
            get {
                object obj = ResourceManager.GetObject("TablaResultados", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Aviso.
        /// </summary>
        public static string TituloMensaje_Aviso {
            get {
                return ResourceManager.GetString("TituloMensaje_Aviso", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Error.
        /// </summary>
        public static string TituloMensaje_Error {
            get {
                return ResourceManager.GetString("TituloMensaje_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Información.
        /// </summary>
        public static string TituloMensaje_Informacion {
            get {
                return ResourceManager.GetString("TituloMensaje_Informacion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida como Pregunta.
        /// </summary>
        public static string TituloMensaje_Pregunta {
            get {
                return ResourceManager.GetString("TituloMensaje_Pregunta", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap VistaPrevia {
            get {
                object obj = ResourceManager.GetObject("VistaPrevia", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Busca un recurso adaptado de tipo System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Warning {
            get {
                object obj = ResourceManager.GetObject("Warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
