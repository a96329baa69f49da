// Sustituto de FTD2XX_NET.dll, el envoltorio .NET del controlador D2XX de FTDI (más FTD2XX.DLL
// nativa). En estas máquinas no hay dispositivos FTDI: la lista está siempre vacía y abrir un
// dispositivo responde FT_DEVICE_NOT_FOUND. Sólo los miembros que llama PelveBex.

namespace FTD2XX_NET
{
    /// <summary>
    /// Acceso a los dispositivos FTDI (no encuentra ninguno).
    /// </summary>
    public class FTDI
    {
        /// <summary>
        /// Resultado de cada operación.
        /// </summary>
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_OTHER_ERROR
        }

        /// <summary>
        /// Datos de un dispositivo de la lista.
        /// </summary>
        public class FT_DEVICE_INFO_NODE
        {
            public uint Flags;
            public uint ID;
            public uint LocId;
            public string SerialNumber;
            public string Description;
        }

        /// <summary>
        /// Contenido de la EEPROM de un FT232R.
        /// </summary>
        public class FT232R_EEPROM_STRUCTURE
        {
            public ushort VendorID = 0x0403;
            public ushort ProductID = 0x6001;
            public string Manufacturer = "FTDI";
            public string Description = "";
        }

        private bool _Abierto;

        public FT_STATUS GetNumberOfDevices(ref uint numeroDispositivos)
        {
            numeroDispositivos = 0;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] lista)
        {
            return lista == null ? FT_STATUS.FT_INVALID_PARAMETER : FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByIndex(uint indice)
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS OpenByLocation(uint localizacion)
        {
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS GetCOMPort(out string puerto)
        {
            puerto = null;
            return _Abierto ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS ReadFT232REEPROM(FT232R_EEPROM_STRUCTURE eeprom)
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS WriteFT232REEPROM(FT232R_EEPROM_STRUCTURE eeprom)
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS CyclePort()
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS ResetDevice()
        {
            return FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Close()
        {
            _Abierto = false;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Rescan()
        {
            return FT_STATUS.FT_OK;
        }
    }
}
