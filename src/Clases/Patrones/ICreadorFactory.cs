namespace PelveBex.Clases.Patrones
{
    /// <summary>
    /// Clase que CreadorFactory puede crear por clave.
    /// </summary>
    public interface ICreadorFactory
    {
        /// <summary>
        /// Clave con que CreadorFactory registra la clase.
        /// </summary>
        object GetFactoryKey { get; }
    }
}
