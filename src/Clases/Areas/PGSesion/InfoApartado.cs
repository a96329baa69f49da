namespace PelveBex.Clases.Areas.PGSesion
{
    /// <summary>
    /// Apartado que el usuario puede ver, tal como lo lee PGSesion de la BD.
    /// </summary>
    public class InfoApartado
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
        public int IDModulo { get; set; }
    }
}
