using System.Collections.Generic;

namespace PelveBex.Clases.Areas.PGSesion
{
    /// <summary>
    /// Módulo licenciado tal como lo lee PGSesion de la BD, con los apartados e informes que el
    /// usuario puede ver.
    /// </summary>
    public class InfoModulo
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
        public int IDSeccion { get; set; }
        public List<InfoApartado> Apartados { get; set; } = new List<InfoApartado>();
        public List<InfoInforme> Informes { get; set; } = new List<InfoInforme>();
    }
}
