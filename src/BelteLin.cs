using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PelveBex
{
    /// <summary>
    /// Validación de direcciones de red escritas por el usuario.
    /// </summary>
    public static class BelteLin
    {
        #region Direcciones

        private static readonly Regex _NombreMaquina = new Regex(@"^[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?(\.[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?)*$");

        /// <summary>
        /// Dirección IPv4 (cuatro números 0-255 separados por puntos), opcionalmente seguida de
        /// ":puerto" (1-65535) o, si se permite, un nombre de máquina en lugar de la IP. El mensaje
        /// queda vacío: el llamador pone el suyo.
        /// </summary>
        public static bool ValidarDireccionIP(string texto, bool permitirPuerto, bool permitirNombreMaquina, out string mensaje)
        {
            mensaje = "";
            if (string.IsNullOrEmpty(texto))
                return false;
            string direccion = texto.Trim();
            int dosPuntos = direccion.LastIndexOf(':');
            if (dosPuntos >= 0)
            {
                int puerto;
                if (!permitirPuerto || !int.TryParse(direccion.Substring(dosPuntos + 1), NumberStyles.None, CultureInfo.InvariantCulture, out puerto) || puerto < 1 || puerto > 65535)
                    return false;
                direccion = direccion.Substring(0, dosPuntos);
            }
            if (EsIPv4(direccion))
                return true;
            // Un nombre de máquina no puede ser solo números y puntos (sería una IP mal escrita).
            return permitirNombreMaquina && _NombreMaquina.IsMatch(direccion) && !Regex.IsMatch(direccion, @"^[0-9.]+$");
        }

        /// <summary>
        /// Dirección MAC: seis pares hexadecimales separados por el separador dado.
        /// </summary>
        public static bool ValidarDireccionMAC(string texto, char separador)
        {
            if (string.IsNullOrEmpty(texto))
                return false;
            string patron = "^[0-9A-Fa-f]{2}(" + Regex.Escape(separador.ToString()) + "[0-9A-Fa-f]{2}){5}$";
            return Regex.IsMatch(texto.Trim(), patron);
        }

        private static bool EsIPv4(string texto)
        {
            string[] partes = texto.Split('.');
            if (partes.Length != 4)
                return false;
            foreach (string parte in partes)
            {
                int numero;
                if (parte.Length == 0 || parte.Length > 3 || !int.TryParse(parte, NumberStyles.None, CultureInfo.InvariantCulture, out numero) || numero > 255)
                    return false;
            }
            return true;
        }

        #endregion
    }
}
