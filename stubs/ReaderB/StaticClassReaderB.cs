// Sustituto de ReaderB.dll, el SDK del lector UHF (EPC Gen2) por puerto serie. En estas máquinas
// no hay lector: ninguna llamada obtiene respuesta y todas devuelven el código de error de
// comunicación. Sólo los miembros que llama PelveBex.

namespace ReaderB
{
    /// <summary>
    /// Funciones del lector UHF (0 = correcto; ningún lector responde).
    /// </summary>
    public static class StaticClassReaderB
    {
        /// <summary>
        /// Código de error: no hay respuesta del lector.
        /// </summary>
        public const int ErrorComunicacion = 0x30;

        /// <summary>
        /// Código de error: el puerto no está abierto.
        /// </summary>
        public const int PuertoNoAbierto = 0x35;

        public static int AutoOpenComPort(ref int puerto, ref byte direccion, byte baudios, ref int manejadorPuerto)
        {
            return ErrorComunicacion;
        }

        public static int OpenComPort(int puerto, ref byte direccion, byte baudios, ref int manejadorPuerto)
        {
            return ErrorComunicacion;
        }

        public static int CloseSpecComPort(int puerto)
        {
            return PuertoNoAbierto;
        }

        public static int Inventory_G2(ref byte direccion, byte direccionTID, byte longitudTID, byte indicadorTID, byte[] epc, ref int longitudTotal, ref int numeroTarjetas, int manejadorPuerto)
        {
            longitudTotal = 0;
            numeroTarjetas = 0;
            return PuertoNoAbierto;
        }

        public static int Writedfre(ref byte direccion, ref byte valor, ref byte parametro, int manejadorPuerto)
        {
            return PuertoNoAbierto;
        }
    }
}
