// Sustituto de FTChipID.dll, la biblioteca ChipID de FTDI (más su DLL nativa), que lee el
// identificador de chip de los FT232R conectados. En estas máquinas no hay ninguno: el número de
// dispositivos es siempre 0. Sólo los miembros que llama PelveBex.

using System;

namespace FTChipID
{
    /// <summary>
    /// Lectura del identificador de chip de los dispositivos FTDI (no encuentra ninguno).
    /// </summary>
    public static class ChipID
    {
        public static void GetNumDevices(ref int numeroDispositivos)
        {
            numeroDispositivos = 0;
        }

        public static void GetDeviceDescription(int indice, ref string descripcion, int longitud)
        {
            throw new ArgumentOutOfRangeException("indice", "No hay ningún dispositivo FTDI conectado.");
        }

        public static void GetDeviceChipID(int indice, ref int chipID)
        {
            throw new ArgumentOutOfRangeException("indice", "No hay ningún dispositivo FTDI conectado.");
        }
    }
}
