using System;
using System.Windows.Forms;

using FTD2XX_NET;
using FTChipID;
using PelveBex.Properties;
using System.Linq;

namespace PelveBex.Clases
{
	/// <summary>
	/// Lector USB.
	/// </summary>
	public static class USB
	{
		/// <summary>
		/// Resultados posibles al hacer una llamada a ConfigurarLlaveSeguridad.
		/// </summary>
		public enum TResConfigurarLlaveSeguridad
		{
			/// <summary>
			/// Mensaje ConfigurarLlaveSeguridad se ha aplicado correctamente.
			/// </summary>
			OK = 1,
			/// <summary>
			/// Mensaje ConfigurarLlaveSeguridad no se ha podido acceder a los dispositivos.
			/// </summary>
			ErrorLectura,
			/// <summary>
			/// Mensaje ConfigurarLlaveSeguridad no se ha hallado el dispositivo usb.
			/// </summary>
			CeroDispositivos,
			/// <summary>
			/// Mensaje ConfigurarLlaveSeguridad se han hallado varios dispositivos usb.
			/// </summary>
			VariosDispositivos,
		}

		/// <summary>
		/// Funcion solo para version DOS.
		/// Leer número de serie del USB de seguridad aunque este configurado como serie.
		/// </summary>
		/// <param name="id">ID del USB</param>
		/// <returns></returns>
		public static string LeerNumeroSerie(string id)
		{
			int DevCount = 0;
			//Verificar que exista un dispositivo USB conectado.
			FTChipID.ChipID.GetNumDevices(ref DevCount);
			if (DevCount == 0) { return null; }

			//Inicializar el buscador de descripciones.
			for (int k = 0; k < DevCount; k++)
			{
				int InIndex = 0;
				// The buffer is filled with 100 spaces so the library has room to write the
				// description into it.
				string incomingChar = new string(' ', 100);
				ChipID.GetDeviceDescription(k, ref incomingChar, 100);			
				if (incomingChar.Contains(id))
				{
					ChipID.GetDeviceChipID(k, ref InIndex);
					if (InIndex != 0)
					{
						return ((uint)InIndex).ToString();
					}
				}

			};

			return null;
		}

		/// <summary>
		/// Configurar la llave de seguridad.
		/// </summary>
		/// <param name="empresa"></param>
		/// <param name="descripcion"></param>
		/// <param name="id">ID del USB</param>
		/// <returns></returns>
		public static TResConfigurarLlaveSeguridad ConfigurarLlaveSeguridad (string empresa, string descripcion, string id)
		{
			FTDI oFTDI = new FTDI( );
			uint uCount = 0;
			FTDI.FT_STATUS oStatus = oFTDI.GetNumberOfDevices( ref uCount );
			if ( oStatus != FTDI.FT_STATUS.FT_OK )
			{
				return TResConfigurarLlaveSeguridad.ErrorLectura;
			}
			if ( uCount==0 )
			{
				return TResConfigurarLlaveSeguridad.CeroDispositivos;
			}

			
			FTDI.FT_DEVICE_INFO_NODE[] oDeviceInfoList = new FTDI.FT_DEVICE_INFO_NODE[ uCount ];
			oFTDI.GetDeviceList( oDeviceInfoList );

			// Counts devices already set up for id and blank ones with product 0xFC0B; more than
			// one means the key to program is ambiguous.
			if ( oDeviceInfoList.Count( d => ( d.ID & 0xFFFF ) == 0x6001 && d.Description.Contains(id) || ( d.ID & 0xFFFF ) == 0xFC0B ) > 1 )
			{
				return TResConfigurarLlaveSeguridad.VariosDispositivos;
			}

			foreach ( FTDI.FT_DEVICE_INFO_NODE oDeviceInfo in oDeviceInfoList )
			{
				// A device already set up for id wins only if no other candidate comes before it
				// in the list.
				if ( ( oDeviceInfo.ID & 0xFFFF ) == 0x6001 && oDeviceInfo.Description.Contains(id)) // Ya configurado previamente 
				{
					return TResConfigurarLlaveSeguridad.OK;
				}
				//64507 Id Fabricado; 24577 ID Cambiado
				else if ( ( oDeviceInfo.ID & 0xFFFF ) == 0xFC0B || ( oDeviceInfo.ID & 0xFFFF ) == 0x6001) // Por configurar
				{
					FTDI.FT232R_EEPROM_STRUCTURE oEEPROM = new FTDI.FT232R_EEPROM_STRUCTURE( );

					oStatus = oFTDI.OpenByLocation( oDeviceInfo.LocId );
					if ( oStatus != FTDI.FT_STATUS.FT_OK )
					{
						return TResConfigurarLlaveSeguridad.ErrorLectura;
					}
					oStatus = oFTDI.ReadFT232REEPROM( oEEPROM );
					if ( oStatus != FTDI.FT_STATUS.FT_OK )
					{
						oFTDI.Close( );
						return TResConfigurarLlaveSeguridad.ErrorLectura;
					}

					// Writing product 0x6001 with the new description makes the device match the
					// "already set up" test the next time.
					oEEPROM.VendorID = 0x0403;//1027;
					oEEPROM.ProductID = 0x6001;//24577;
					oEEPROM.Manufacturer = empresa;
					oEEPROM.Description = descripcion;

					oStatus = oFTDI.WriteFT232REEPROM( oEEPROM );
					if ( oStatus != FTDI.FT_STATUS.FT_OK )
					{
						oFTDI.Close( );
						return TResConfigurarLlaveSeguridad.ErrorLectura;
					}
					// Cycles the port so the device enumerates again with the new EEPROM values.
					oFTDI.CyclePort();
					oFTDI.Close();
					oFTDI.ResetDevice();
					oFTDI.Rescan();
					return TResConfigurarLlaveSeguridad.OK;
				}
			}
			return TResConfigurarLlaveSeguridad.CeroDispositivos;
		}
	}
}
