namespace PelveBex
{
    /// <summary>
    /// Lo que una ventana de configuración (PGVentanaConfiguracion) debe aportar para cargar,
    /// validar y guardar su configuración.
    /// </summary>
    public interface PGIFormularioConfiguracion
    {
        /// <summary>
        /// Se llama antes de recargar, tras descartar cambios o al actualizar.
        /// </summary>
        void CargarTrasDescartarCambiosOActualizar();

        /// <summary>
        /// Carga la configuración.
        /// </summary>
        void Cargar();

        void EscribirDatosEnControles();
        void LeerDatosDeControles();

        /// <summary>
        /// Valida la configuración; lanza una excepción (Excepcion_ListaErrores o general) si no es válida.
        /// </summary>
        void Validar();

        /// <summary>
        /// Guarda la configuración.
        /// </summary>
        void Guardar();

        bool ValidarControles();
        bool HayDatosModificados();
    }
}
