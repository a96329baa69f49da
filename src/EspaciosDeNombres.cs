// Espacios de nombres que los ficheros importan con using y que no tienen (todavía) tipos propios.

namespace PelveBex.Dialogos { }
namespace PelveBex.Utilidades { }
namespace PelveBex.Impresion.Clases { }
namespace PelveBex.Clases.Areas.PGUsuario { }
namespace NXPersonalizacion { }
namespace Aplicacion.Visual { }
namespace CustomRibbon { }
namespace BaseDatos.Tablas { }
