using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace PelveBex.Eventos
{
    /// <summary>
    /// Clase base de los eventos que viajan por TCP y llevan la dirección de quien los envía,
    /// para poder contestarle.
    /// </summary>
    public abstract class PGEventoIP : PGEvento
    {
        #region Campos

        /// <summary>
        /// IP de este equipo: la primera IPv4 de un adaptador activo que no sea de bucle local,
        /// o 127.0.0.1 si no hay ninguna. Se calcula una sola vez.
        /// </summary>
        static string _IPLocal;

        #endregion Campos

        #region Propiedades

        /// <summary>
        /// Dirección de quien envía el evento. Por defecto, la IP de este equipo con puerto 0;
        /// el receptor la corrige con la IP real de la conexión.
        /// </summary>
        public PGDireccionTCP Origen { get; set; } = new PGDireccionTCP(IPLocal, 0);

        /// <summary>
        /// IP de este equipo.
        /// </summary>
        static string IPLocal
        {
            get
            {
                if (_IPLocal == null)
                {
                    try
                    {
                        _IPLocal = InterfacesRed.GetInterfacesRedActivos()
                            .Where(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            .SelectMany(i => i.GetIPProperties().UnicastAddresses)
                            .Select(u => u.Address)
                            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString();
                    }
                    catch { }
                    if (_IPLocal == null) _IPLocal = "127.0.0.1";
                }
                return _IPLocal;
            }
        }

        #endregion Propiedades
    }
}
