/*
 * Lists the machine's network interfaces from NetworkInterface.GetAllNetworkInterfaces. One filter
 * keeps those whose status is Up. The other keeps Ethernet and Wi-Fi adapters whatever their
 * status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;


namespace PelveBex
{
    public static class InterfacesRed
    {
        public static List<NetworkInterface> GetInterfacesRedActivos()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(x => x.OperationalStatus == OperationalStatus.Up).ToList();
        }

        public static List<NetworkInterface> GetInterfacesRedParaValidacionLicencia()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(
                    x => x.NetworkInterfaceType ==  NetworkInterfaceType.Ethernet
                    ||   x.NetworkInterfaceType ==  NetworkInterfaceType.Wireless80211
                    ).ToList();

        }

    }
}
