namespace PelveBex.Clases.Areas.PGSesion
{
    /// <summary>
    /// Informe que el usuario puede ver, tal como lo lee PGSesion de la BD.
    /// </summary>
    public class InfoInforme
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
        public int IDModulo { get; set; }
    }
}
