namespace PelveBex.Clases
{
    /// <summary>
    /// Receptor de las tarjetas leídas por un lector.
    /// </summary>
    public interface INotificacionTarjeta
    {
        /// <summary>
        /// Se llama con el código de cada tarjeta leída.
        /// </summary>
        void OnTag(byte[] tag);
    }
}
