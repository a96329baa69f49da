namespace PelveBex
{
    /// <summary>
    /// Parte de PGConfiguracion que usa el editor GestorClase.
    /// </summary>
    public abstract partial class PGConfiguracion
    {
        /// <summary>
        /// Se llama antes de editar la configuración en un GestorClase; las subclases pueden
        /// preparar el editor o impedir la edición devolviendo false.
        /// </summary>
        /// <param name="gestor">Editor ya asociado a esta configuración.</param>
        /// <param name="servidorAbierto">Si la ventana del servidor está abierta.</param>
        public virtual bool InicializarConfiguracion(GestorClase gestor, bool servidorAbierto)
        {
            return true;
        }
    }
}
