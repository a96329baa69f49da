-- PelveBex: esquema de la base de datos (version 1) y filas iniciales.
-- Se aplica a una base de datos vacia. Lotes separados por GO.
-- Usuario inicial: login admin, contrasena admin (guardada con PGContrasena.Encriptar).

CREATE TABLE PGT_InfoBD (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TipoBD nvarchar(50) NOT NULL,
    Version int NOT NULL
)
GO
CREATE TABLE PGT_Seccion (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL
)
GO
CREATE TABLE PGT_Modulo (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL,
    IDSeccion int NOT NULL
)
GO
CREATE TABLE PGT_Apartado (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL,
    IDModulo int NOT NULL
)
GO
CREATE TABLE PGT_Vista (
    ID int NOT NULL PRIMARY KEY,
    IDModulo int NOT NULL
)
GO
CREATE TABLE PGT_Informe (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL,
    IDVista int NOT NULL
)
GO
CREATE TABLE PGT_Perfil (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL
)
GO
CREATE TABLE PGT_Usuario (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Login nvarchar(50) NOT NULL,
    Password nvarchar(100) NOT NULL,
    Nombre nvarchar(100) NULL
)
GO
CREATE TABLE PGT_Usuario_Perfil (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDUsuario int NOT NULL,
    IDPerfil int NOT NULL
)
GO
CREATE TABLE PGT_Permiso_Perfil_Apartado (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDPerfil int NOT NULL,
    IDApartado int NOT NULL
)
GO
CREATE TABLE PGT_Permiso_Perfil_Informe (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDPerfil int NOT NULL,
    IDInforme int NOT NULL
)
GO
CREATE TABLE PGT_AccionAuditoriaEntidad (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDApartado int NOT NULL,
    IDEntidad int NOT NULL,
    IDTipoAccionEntidad int NOT NULL,
    IDUsuario int NOT NULL,
    Fecha datetime NOT NULL,
    Entidad nvarchar(250) NULL
)
GO
CREATE TABLE PGT_Servicio (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL,
    Activo bit NOT NULL,
    Configuracion xml NULL
)
GO
CREATE TABLE PGT_Configuracion (
    ID int NOT NULL PRIMARY KEY,
    Configuracion xml NULL
)
GO
CREATE TABLE PGT_Licencia (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Configuracion nvarchar(max) NULL,
    MAC nvarchar(50) NULL
)
GO
CREATE TABLE PAC_Persona (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    NombreCompleto nvarchar(250) NULL,
    Email nvarchar(250) NULL
)
GO
CREATE TABLE PAC_Configuracion_CamposExtra (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Tabla nvarchar(50) NULL,
    Tipo nvarchar(50) NULL,
    NombreCampo nvarchar(100) NULL,
    Etiqueta nvarchar(100) NULL,
    Parametros nvarchar(max) NULL,
    Descripcion nvarchar(250) NULL,
    CampoBusqueda bit NULL,
    CampoResultado bit NULL
)
GO
CREATE TABLE CLI_Cliente_CamposExtra (
    ID int NOT NULL PRIMARY KEY
)
GO
CREATE TABLE TRA_Trabajador_CamposExtra (
    ID int NOT NULL PRIMARY KEY
)
GO
CREATE TABLE SBA_TipoTrabajador (
    ID int NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL
)
GO
CREATE TABLE TRA_Trabajador (
    IDPersona int NOT NULL PRIMARY KEY,
    IDUsuario int NOT NULL,
    IDTipoTrabajador int NULL,
    EsSupervisorLocal bit NOT NULL,
    EsSupervisorGlobal bit NOT NULL
)
GO
CREATE TABLE TRA_GrupoTrabajador (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Nombre nvarchar(100) NULL
)
GO
CREATE TABLE TRA_Trabajador_GrupoTrabajador (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDTrabajador int NOT NULL,
    IDGrupoTrabajador int NOT NULL
)
GO
CREATE TABLE TRA_GrupoTrabajador_PermisoApartado (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDGrupoTrabajador int NOT NULL,
    IDApartado int NOT NULL,
    IDPermiso int NOT NULL
)
GO
CREATE TABLE SBA_Audio (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Stream varbinary(max) NULL
)
GO
CREATE TABLE SBA_Audio_DisparoAviso (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IDDisparoAviso int NOT NULL,
    IDAudio int NOT NULL
)
GO

-- Filas iniciales
INSERT INTO PGT_InfoBD (TipoBD, Version) VALUES (N'PRODUCCION', 1)
GO
INSERT INTO PGT_Perfil (ID, Nombre) VALUES (-1, N'Administrador')
GO
INSERT INTO PGT_Usuario (Login, Password, Nombre) VALUES (N'admin', N'iJEjcwd5dxCDNPiMnAZVPH0ZES0K8hUvJ/wE2j254p8=', N'Administrador')
GO
INSERT INTO PGT_Usuario_Perfil (IDUsuario, IDPerfil) VALUES (1, -1)
GO
-- Configuracion del nucleo (fila 1): PGConfiguracionNucleo por defecto, con el servidor en 127.0.0.1.
-- Se omiten CadenaComprobacionLicenciaTemporal (su getter cifra con la clave oculta),
-- Internal_LogoCentroBytes (logo por defecto), FechaUltimaNotificacion (por defecto, la de carga)
-- y PasswordEmailOrigen (queda su valor por defecto); los nulos no se serializan.
INSERT INTO PGT_Configuracion (ID, Configuracion) VALUES (1, N'<PGConfiguracionNucleo><EnviarIncidenciaComprimida>true</EnviarIncidenciaComprimida><InicializacionSistemaActivado>false</InicializacionSistemaActivado><Idioma>Por_Defecto</Idioma><Color1>FFFFA300</Color1><Color2>FFFF6A00</Color2><PuertoEscuchaCliente>59998</PuertoEscuchaCliente><DireccionServidor><IP>127.0.0.1</IP><Puerto>59999</Puerto></DireccionServidor><TSegundosComprobacionConexion>10</TSegundosComprobacionConexion><MaxResultadosBuscador>1000</MaxResultadosBuscador><ConjuntoRecursosAUtilizar>ConjuntoRecursosIPNuevo</ConjuntoRecursosAUtilizar><ValidarPasswordAD>false</ValidarPasswordAD><DominioAD /><LDAP_ActiveDirectory /><LDAP_Server /><ActualizacionAutomatica_Activacion>false</ActualizacionAutomatica_Activacion><ActualizacionAutomatica_Fecha>2010-01-01T01:00:00</ActualizacionAutomatica_Fecha><ActualizacionAutomatica_ServidorVersiones>http://127.0.0.1/PAInstalacionSW</ActualizacionAutomatica_ServidorVersiones><ActualizacionAutomatica_IIS>C:\inetpub\wwwroot</ActualizacionAutomatica_IIS><NumeroErroresParaEnviar>0</NumeroErroresParaEnviar><PeriodicidadNotificacion>CadaXDias</PeriodicidadNotificacion><UnidadesNotificacion>1</UnidadesNotificacion><HoraNotificacionDiaria>2</HoraNotificacionDiaria><UsuarioEmailOrigen>noreply@notificaciones.example</UsuarioEmailOrigen><ServidorSMTP>127.0.0.1</ServidorSMTP><PuertoServidorSMTP>587</PuertoServidorSMTP><UsuarioServidorSMTP>noreply@notificaciones.example</UsuarioServidorSMTP><EmailNotificacionDestino>soporte@notificaciones.example</EmailNotificacionDestino><EmailNotificacionErrorServidorDestino>soporte@notificaciones.example</EmailNotificacionErrorServidorDestino><ActivarAuditoria>false</ActivarAuditoria><SisinenURL /><SisinenToken /><SisinenPuerto>0</SisinenPuerto><EsMulticentro>false</EsMulticentro><IDImagenFondoPantallaCentro>0</IDImagenFondoPantallaCentro><IDImagenSalvaPantallaCentro>0</IDImagenSalvaPantallaCentro></PGConfiguracionNucleo>')
GO
