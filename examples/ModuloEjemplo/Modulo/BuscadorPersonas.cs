using PelveBex.Clases.Areas.PGBuscador;

namespace ModuloEjemplo
{
    /// <summary>
    /// Buscador de personas sobre PAC_Persona: un criterio de texto por nombre y un enlace que abre
    /// la persona de la fila seleccionada.
    /// </summary>
    public static class BuscadorPersonas
    {
        /// <summary>
        /// Crea la configuración del buscador.
        /// </summary>
        public static PGConfigBuscadorSQL Crear()
        {
            PGConfigBuscadorSQL config = new PGConfigBuscadorSQL("SELECT ID, NombreCompleto, Email FROM PAC_Persona");
            config.Titulo = "Personas";
            config.Descripcion = "Búsqueda de personas por nombre";
            config.CampoID = "ID";
            config.CampoOrden = "NombreCompleto";
            config.OrdenarAscendente = true;
            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("NombreCompleto", "Nombre"));
            config.CamposResultado.Add(new PGCampoResultado("Email", "Correo electrónico"));
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NombreCompleto", "Nombre", "", PGCampoBusqueda.TipoOperadorCampoBusqueda.Contiene));
            config.LinksEntidad.Add(new PGLinkEntidad("ID", "NombreCompleto", typeof(EntidadPersona)));
            return config;
        }
    }
}
