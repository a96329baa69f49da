using System.Collections.Generic;

namespace PelveBex.Clases.Areas.PGSesion
{
    /// <summary>
    /// Sección licenciada tal como la lee PGSesion de la BD, con sus módulos.
    /// </summary>
    public class InfoSeccion
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
        public List<InfoModulo> Modulos { get; set; } = new List<InfoModulo>();
    }
}
