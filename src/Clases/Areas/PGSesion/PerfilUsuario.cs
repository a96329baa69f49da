namespace PelveBex.Clases.Areas.PGSesion
{
    /// <summary>
    /// Perfil (fila PGT_Perfil) asignado al usuario de la sesión.
    /// </summary>
    public class PerfilUsuario
    {
        public int ID { get; }
        public string Nombre { get; }

        public PerfilUsuario(int id, string nombre)
        {
            ID = id;
            Nombre = nombre;
        }
    }
}
