using System;
using System.Collections.Generic;
using System.Text;

using System.IO.Ports;
using System.Windows.Forms;
using System.Timers;
using System.Reflection;
using System.Linq;
using System.Runtime.InteropServices;

using FTD2XX_NET;

namespace PelveBex.Clases
{
	/// <summary>
	/// Wraps one detected reader driver and polls it with a one-shot timer that re-arms itself
	/// after each poll, so polls never overlap; card codes reach listeners through OnTag.
	/// </summary>
	public class PGLectorTarjeta : INotificacionTarjeta
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PGLectorTarjeta()
		{
		}

		/// <summary>
		/// Iniciar la lectura del puerto COM indicando si se quiere abrir el lector RF y/o UHF.
		/// </summary>
		/// <param name="iniciarLectoresRFID"></param>
		/// <param name="iniciarLectoresUHF"></param>
		/// <returns></returns>
		public bool IniciarLectura (bool iniciarLectoresRFID = true, bool iniciarLectoresUHF = false)
		{
			object miParametro = null;

			_Driver = null;

			// With both flags false no driver could qualify, so detection is skipped and false is
			// returned.
			if ( iniciarLectoresUHF == false && iniciarLectoresRFID == false ) return false;	// En principio siempre se desea leer por lo menos uno de ambos

			// Comparar cada driver que sea de este tipo
			foreach ( Type tipoDriver in Assembly.GetExecutingAssembly( ).GetTypes( ).Where( x => x.GetInterfaces( ).Contains( typeof( IDriverLector ) ) ) )
			{
				// Each driver type needs a public parameterless constructor; one that throws here
				// is not caught and aborts the whole search.
				IDriverLector driverTemporal = (IDriverLector) Activator.CreateInstance( tipoDriver );

				// Validar si el driver lee etiquetas RF o UHF, según las pedidas
				if ( ( iniciarLectoresRFID && driverTemporal.EsLectorRFID ) || ( iniciarLectoresUHF && driverTemporal.EsLectorUHF ) )
				{
					{
						// Detection stops at the first driver that answers, so the order GetTypes
						// returns decides which reader wins when several are plugged in.
						miParametro = driverTemporal.Detectar( );
						// Comprobar si ha detectado alguno de los lectores
						if ( miParametro != null )
						{
							// The parameter returned by Detectar is what Iniciar later expects: a
							// port name for the serial drivers and an int port number for the UHF
							// driver.
							_Driver = driverTemporal;
							break;
						}
					}
				}
			}

			// Si no ha encontrado ningún lector, salir
			if ( _Driver == null ) return false;

			// Iniciar el lector en función de su driver
			if ( _Driver.Iniciar( miParametro, this ) == false )
			{
				return false; // No se ha podido iniciar el lector
			}

			// Cleared before the timer starts, so a restart after FinalizarLectura polls again.
			Finalizando = false;
			// AutoReset is false, so the handler re-arms the timer itself; the 20 ms is the pause
			// between the end of one poll and the start of the next.
			_Timer = new System.Timers.Timer( 20.0 );  // 20 ms
			// no repetir
			_Timer.AutoReset = false;
			// añadir evento
			_Timer.Elapsed += new ElapsedEventHandler( _Timer_Elapsed );
			// iniciar contador
			_Timer.Start( );

			return true;
		}

		/// <summary>
		/// Iniciar la lectura con el lector indicado.
		/// </summary>
		/// <param name="tipoLector"></param>
		/// <returns></returns>
		public bool IniciarLectura (Type tipoLector)
		{
			object miParametro = null;

			_Driver = null;

			// Unlike the automatic search, a failure to build or detect the requested type is
			// caught and reported as false.
			try
			{
				IDriverLector driverTemporal = (IDriverLector) Activator.CreateInstance( tipoLector );
				// Comprobar si ha detectado el lector correspondiente
				miParametro = driverTemporal.Detectar( );
				// Comprobar si ha detectado alguno de los lectores
				if ( miParametro != null )
				{
					_Driver = driverTemporal;
				}
				else return false;	// Si no ha encontrado ningún lector, salir
			}
			catch
			{
				return false;
			}

			// Iniciar el lector en función de su driver
			if ( _Driver.Iniciar( miParametro, this ) == false )
			{
				return false; // No se ha podido iniciar el lector
			}

			Finalizando = false;
			// This path waits 200 ms between polls, ten times longer than the automatic search.
			_Timer = new System.Timers.Timer( 200.0 );  // 200 ms
			// no repetir
			_Timer.AutoReset = false;
			// añadir evento
			_Timer.Elapsed += new ElapsedEventHandler( _Timer_Elapsed );
			// iniciar contador
			_Timer.Start( );

			return true;
		}

		/// <summary>
		/// Evento cuando finaliza el tiempo de contador del temporizador de lectura.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _Timer_Elapsed (object sender, ElapsedEventArgs e)
		{
			// Finalizando is checked first so that a tick already queued when reading ends does
			// not poll a closed driver.
			if ( Finalizando ) return;

			if ( _Driver != null )
			{
				// Stopped during Actualizar, so a slow poll, such as the UHF driver's 300 ms
				// sleep, cannot start a second tick.
				_Timer.Stop( );				// parar contador
				_Driver.Actualizar( );		// actualizar lector
			}
			if ( _Timer != null )		// lectura finalizada
			{
				// Shares the lock with FinalizarLectura, so the check of Finalizando and the
				// restart happen together and a stop cannot be undone by a late restart.
				lock ( _Timer )
				{
					if ( !Finalizando ) _Timer.Start( );
				}
			}
		}

		/// <summary>
		/// Finalizar la lectura.
		/// </summary>
		public void FinalizarLectura ()
		{
			if ( _Driver != null )
			{
				// The driver is closed before the timer is stopped; a tick running at that moment
				// finds the port null and returns.
				_Driver.Finalizar( );
			}
			if ( _Timer != null )
			{
				lock ( _Timer )
				{
					Finalizando = true;
					_Timer.Stop( );
				}
			}
			// Set to null outside the lock, so a running handler may still see the old timer, but
			// Finalizando keeps it from restarting.
			_Timer = null;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~PGLectorTarjeta ()
		{
			if ( _Driver != null ) FinalizarLectura( );
		}

		/// <summary>
		/// Darme el nombre del lector conectado.
		/// </summary>
		/// <returns></returns>
		private string DarNombreLector ()
		{
			if ( _Driver == null ) return "No conectado";
			else return _Driver.Nombre;
		}

		/// <summary>
		/// Pitar el lector.
		/// </summary>
		public void Pitar (bool correcto)
		{
			if ( _Driver != null )
			{
				_Driver.Pitido( correcto );
			}
		}

		/// <summary>
		/// Evento tarjeta leida correctamente.
		/// </summary>
		public event Delegate_TagLeido TagLeido;
		public delegate void Delegate_TagLeido (byte[] codigo);
		/// <summary>
		/// Responder al evento tag leído.
		/// </summary>
		/// <param name="tag"></param>
		public void OnTag (byte[] tag)
		{
			// Called from the timer thread, so handlers run off the UI thread.
			if ( TagLeido != null ) TagLeido( tag );
		}

		private IDriverLector _Driver;
		private System.Timers.Timer _Timer;
		private bool Finalizando;

		/// <summary>
		/// Interfaz para los driver.
		/// </summary>
		private interface IDriverLector
		{
			string Nombre { get; }
			bool EsLectorRFID { get; }
			bool EsLectorUHF { get; }
			object Detectar ();
			bool Iniciar (object parametros, INotificacionTarjeta notificacion);
			void Finalizar ();
			/// <summary>
			/// Runs on a timer thread with the timer stopped, so it never overlaps itself.
			/// </summary>
			void Actualizar ();		// El timer llama a esto cada poco tiempo
			void Pitido (bool correcto);
		}

		/// <summary>
		/// Driver para IDTronic Multitag 125.
		/// </summary>
		private class LectorIDTronic : IDriverLector
		{
			/// <summary>
			/// Destructor.
			/// </summary>
			~LectorIDTronic ()
			{
				Finalizar( );
			}

			public string Nombre
			{
				get
				{
					if ( _Puerto != null ) return "Multitag 125 en " + _Puerto.PortName;
					else return "No conectado";
				}
			}
			public bool EsLectorRFID
			{
				get { return true; }
			}
			public bool EsLectorUHF
			{
				get { return false; }
			}

			/// <summary>
			/// Abrir puerto.
			/// </summary>
			/// <param name="com"></param>
			private void AbrirPuerto (string com)
			{
				_Puerto = new SerialPort( com, 9600, Parity.None, 8, StopBits.One );
				_Puerto.ReadTimeout = 50;
				_Puerto.WriteTimeout = 50;
				_Puerto.Open( );
				// The port is left out of finalization, so closing it is up to Finalizar or the
				// class's own finalizer.
				GC.SuppressFinalize( _Puerto );
			}

			public object Detectar ()
			{
				foreach ( string com in SerialPort.GetPortNames( ) )
				{
					try
					{
						AbrirPuerto( com );

						_Puerto.ReadExisting( );
						_Puerto.WriteLine( "V" );
						string resultado = _Puerto.ReadLine( );
						// A reply shorter than 8 characters that does not start with 'S' makes
						// Substring throw, which the catch treats as "not this reader".
						if ( resultado[ 0 ] == 'S' || resultado.Substring( 0, 8 ) == "MULTITAG" )
						{
							// Lector hallado
							_Puerto.Close( );
							return com;
						}
						_Puerto.Close( );
					}
					catch
					{
						// If AbrirPuerto threw in the SerialPort constructor, _Puerto still holds
						// the previous port, or null, and this Close acts on that.
						_Puerto.Close( );
					}
				}
				return null;
			}

			public bool Iniciar (object parametros, INotificacionTarjeta notificacion)
			{
				try
				{
					_Notificacion = notificacion;
					// abrir puerto COM
					AbrirPuerto( (string) parametros );
					// desactivar autoenvío
					try
					{
						_Puerto.ReadExisting( );
						_Puerto.WriteLine( "C" );
						string resultado = _Puerto.ReadLine( );
						// An 'S' reply makes the reader get a second "C", written without a line
						// ending.
						if ( resultado[ 0 ] == 'S' ) _Puerto.Write( "C" );
					}
					catch ( TimeoutException )
					{
						// No se conoce la causa del timeout, pero parece que 
						// puede suceder, y parece ser que no hay consecuencias...
					}
					return true;
				}
				catch
				{
				}
				return false;
			}

			public void Finalizar ()
			{
				if ( _Puerto != null )
				{
					try
					{
						_Puerto.Close( );
					}
					catch
					{
					}
					_Puerto = null;
				}
			}

			/// <summary>
			/// Intercambiar un byte.
			/// </summary>
			/// <param name="valor"></param>
			/// <returns></returns>
			private byte bitrev (byte valor)
			{
				// Mirrors the bit order: bit 0 goes to bit 7 and so on, e.g. 0x01 becomes 0x80 and
				// 0x0B becomes 0xD0.
				byte bits = 1;
				byte cbits = (byte) 0x80;
				byte nrevers = 0;
				int i;

				for ( i = 0 ; i < 8 ; i++ )
				{
					if ( ( valor & bits ) != 0 ) nrevers |= cbits;
					bits <<= 1;
					cbits >>= 1;
				}
				return nrevers;
			}

			/// <summary>
			/// Comparar tarjetas.
			/// </summary>
			/// <param name="uno"></param>
			/// <param name="dos"></param>
			/// <returns></returns>
			private bool Iguales (byte[] uno, byte[] dos)
			{
				if ( uno == null ) return false;
				if ( dos == null ) return false;
				if ( uno.Length != dos.Length ) return false;
				for ( int i = 0 ; i < uno.Length ; i++ )
				{
					if ( uno[ i ] != dos[ i ] ) return false;
				}
				return true;
			}

			/// <summary>
			/// Procesar tarjeta.
			/// </summary>
			/// <param name="trama"></param>
			private void ProcesarTrama (string trama)
			{
				// Frames under 10 characters are dropped; a 'U' frame needs characters 1 to 10 for
				// its 5 hex bytes.
				if ( trama.Length < 10 ) return;

				if ( trama[ 0 ] == 'U' ) // UNIFICACION
				{
					byte[] lectura = new byte[ 5 ];

					for ( int i = 0 ; i < 5 ; i++ )
					{
						// Bytes come from characters 1-2, 3-4, ..., 9-10; a non-hex character
						// makes byte.Parse throw, and Actualizar then closes the port.
						string valor = trama.Substring( i * 2 + 1, 2 );
						byte resul = byte.Parse( valor, System.Globalization.NumberStyles.HexNumber );
						// El valor leido viene intercambiado
						resul = bitrev( resul );
						//
						lectura[ i ] = resul;
					}

					// Comprobar si es la misma tarjeta que la última leida en milisegundos
					if ( Iguales( lectura, _UltimaTarjeta ) )
					{
						// Si es la misma que la última leida, pasar
						if ( ( DateTime.Now - _TiempoUltimaTarjeta ).TotalMilliseconds < 500.0 )
						{
							// The time is renewed even when a repeat is skipped, so a card held on
							// the reader is reported only once, until it is absent for 500 ms.
							_TiempoUltimaTarjeta = DateTime.Now;
							return;
						}
					}
					_UltimaTarjeta = lectura;
					_TiempoUltimaTarjeta = DateTime.Now;
					// Notificar
					_Notificacion.OnTag( lectura );
				}
			}

			StringBuilder _Buffer = new StringBuilder( );

			public void Actualizar ()
			{
				try
				{
					if ( _Puerto == null ) return;
					string entrada = _Puerto.ReadExisting( );
					if ( string.IsNullOrEmpty( entrada ) ) return;
					_Buffer.Append( entrada );

					int inicio = 0, fin = 0;
					StringBuilder trama = new StringBuilder( );
					List<string> tramas = new List<string>( );
					// Splits the buffer at CR/LF runs; each run, however long, ends exactly one
					// frame, so blank lines yield no empty extra frames.
					while ( inicio < _Buffer.Length )
					{
						if ( ( _Buffer[ inicio ] == '\r' || _Buffer[ inicio ] == '\n' ) )
						{
							//Eliminar los caracteres de salto de línea,
							//con esto evitamos los caracteres inválidos.
							while ( ( inicio != _Buffer.Length )
								&& ( _Buffer[ inicio ] == '\r' || _Buffer[ inicio ] == '\n' ) )
							{
								inicio++;
							}
							tramas.Add( trama.ToString( ) );
							trama.Remove( 0, trama.Length );
							fin = inicio;
						}
						else
						{
							trama.Append( _Buffer[ inicio ] );
							inicio += 1;
						}
					}
					// Text after the last line end is kept for the next poll; when the buffer ends
					// on a line end nothing is kept.
					if ( fin != inicio ) _Buffer = trama;
					else _Buffer.Remove( 0, _Buffer.Length );

					//Procesar las tramas recibidas.
					foreach ( string t in tramas )
					{
						ProcesarTrama( t );
					}
				}
				catch
				{
					// Any error closes and drops the port, so this driver stops reading until it
					// is started again.
					try
					{
						_Puerto.Close( );
					}
					catch
					{
					}
					_Puerto = null;
				}
			}

			public void Pitido (bool correcto)
			{
				// No
			}

			private SerialPort _Puerto;
			private byte[] _UltimaTarjeta;
			private DateTime _TiempoUltimaTarjeta;
			private INotificacionTarjeta _Notificacion;
		}

		/// <summary>
		/// Driver para ProMag NX125.
		/// </summary>
		private class LectorProMag : IDriverLector
		{
			/// <summary>
			/// Destructor.
			/// </summary>
			~LectorProMag ()
			{
				Finalizar( );
			}

			public string Nombre
			{
				get
				{
					if ( _Puerto != null ) return "Promag 125 en " + _Puerto.PortName;
					else return "No conectado";
				}
			}
			public bool EsLectorRFID
			{
				get { return true; }
			}
			public bool EsLectorUHF
			{
				get { return false; }
			}

			/// <summary>
			/// Abrir puerto.
			/// </summary>
			/// <param name="com"></param>
			private void AbrirPuerto (string com)
			{
				_Puerto = new SerialPort( com, 9600, Parity.None, 8, StopBits.One );
				_Puerto.ReadTimeout = 50;
				_Puerto.WriteTimeout = 50;
				_Puerto.Open( );
			}

			// Busca los dispositivos FTDI conectados y associa el puerto COM con el dispositivo
			public object Detectar ()
			{
				bool dllFT2XXDisponible = false;

				try
				{
					// The native library is loaded only to test that it is there, so FTDI
					// enumeration is skipped on machines without it.
					IntPtr pDll = LoadLibrary( "FTD2XX.DLL" );
					if ( pDll != IntPtr.Zero )
					{
						dllFT2XXDisponible = true;
						FreeLibrary( pDll );
					}
				}
				catch
				{
				}

				//Buscar dispositivos FTDI para identificar el modelo del ProMag
				var comPortsFTDI = new Dictionary<string, string>( );
				if ( dllFT2XXDisponible )
				{
					FTDI ftdi = new FTDI( );
					uint k = 0;
					ftdi.GetNumberOfDevices( ref k );

					FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ (int) k ];

					// Populate our device list
					ftdi.GetDeviceList( ftdiDeviceList );
					for ( uint m = 0 ; m < k ; m++ )
					{
						if ( ftdi.OpenByIndex( m ) == FTDI.FT_STATUS.FT_OK )
						{
							string puerto;
							ftdi.GetCOMPort( out puerto );
							ftdi.Close( );
							// Maps each FTDI COM port to its USB description, keeping the first
							// device for a port, so the model can be told from the description.
							if ( !string.IsNullOrEmpty( puerto ) && !comPortsFTDI.ContainsKey( puerto ) )
							comPortsFTDI.Add( puerto, ftdiDeviceList[ m ].Description );
						}
					}
				}

				//Comprobar si el dispositivo situado en cada puerto COM es un ProMag
				_EsNX121 = false;
				foreach ( string puerto in SerialPort.GetPortNames( ) )
				{
					try
					{
						AbrirPuerto( puerto );

						_Puerto.ReadExisting( );
						_Puerto.Write( "V" );
						byte[] resultado = new byte[ 16 ];
						int pos = 0;
						// Reads up to 16 bytes; STX restarts the buffer, and a CR after a frame
						// starting with '0' or '1' counts as a ProMag reply. Silence ends the loop
						// with a timeout that the catch handles.
						while ( pos != resultado.Length )
						{
							byte b = (byte) _Puerto.ReadByte( );
							if ( b == '\x02' ) pos = 0;
							else
							{
								if ( b == '\x0D' )
								{
									if ( ( resultado[ 0 ] == '0' ) || ( resultado[ 0 ] == '1' ) )
									{
										//Determinar que modelo de ProMag es
										if ( comPortsFTDI.ContainsKey( puerto ) && comPortsFTDI[ puerto ].Substring( 0, 6 ) == "NX0121" )
										{
											_EsNX121 = true;
										}
										_Puerto.Close( );
										return puerto;
									}
								}
								resultado[ pos ] = b;
								pos += 1;
							}
						}
						_Puerto.Close( );
					}
					catch
					{
						_Puerto.Close( );
					}
				}
				return null;
			}

			public bool Iniciar (object parametros, INotificacionTarjeta notificacion)
			{
				try
				{
					_Notificacion = notificacion;
					AbrirPuerto( (string) parametros );
					// _EsNX121 is set by Detectar on this same instance, so Iniciar must follow
					// Detectar on it.
					if ( _EsNX121 )
					{
						//Para el ProMag NX121, comprobar que el timeout de lectura es correcto.
						byte[] respuesta = new byte[] { 0x4C, 0x00, 0x01, 0x00 };
						_Puerto.ReadExisting( );
						// Byte 1 holds the command length without the first two bytes: 4 - 2 = 2.
						respuesta[ 1 ] = (byte) ( respuesta.Length - 2);
						_Puerto.Write( respuesta, 0, respuesta.Length );
					}
					_Buffer.Clear( );
					_LeyendoCodigo = false;
					return true;
				}
				catch
				{
				}
				return false;
			}

			public void Finalizar ()
			{
				if ( _Puerto != null )
				{
					try
					{
						_Puerto.Close( );
					}
					catch
					{
					}
					_Puerto = null;
				}
			}

			/// <summary>
			/// Convertir del ASCII al BYTE.
			/// </summary>
			/// <param name="c"></param>
			/// <returns></returns>
			private byte Convertir (char c)
			{
				// Characters that are not hex digits become 0 instead of failing.
				if ( c >= '0' && c <= '9' ) return (byte) ( c - '0' );
				if ( c >= 'A' && c <= 'F' ) return (byte) ( c - 'A' + 10 );
				if ( c >= 'a' && c <= 'f' ) return (byte) ( c - 'a' + 10 );
				return 0;
			}

			private List<byte> _Buffer = new List<byte>( );

			public void Actualizar ()
			{
				try
				{
					if ( _Puerto == null ) return;

					try
					{
						while ( _Puerto.BytesToRead != 0 )
						{
							byte b = (byte) _Puerto.ReadByte( );
							if ( b == '\x02' )
							{
								_Buffer.Clear( );
								_LeyendoCodigo = true;
							}
							else if ( b == '\x0D' )
							{
								_LeyendoCodigo = false;
								List<byte> tarjeta = new List<byte>( );
								// Pairs of hex digits make one byte each, e.g. "3F" gives 0x3F; an
								// odd last digit is dropped.
								for ( int i = 0 ; i < _Buffer.Count / 2 ; i++ )
								{
									tarjeta.Add( (byte) ( ( (byte) ( Convertir( (char) _Buffer[ 2 * i ] ) << 4 ) ) + Convertir( (char) _Buffer[ 2 * i + 1 ] ) ) );
								}
								_Notificacion.OnTag( tarjeta.ToArray( ) );
							}
							else
							{
								// Bytes outside an STX...CR frame are ignored.
								if ( _LeyendoCodigo ) _Buffer.Add( b );
							}
						}
					}
					catch ( TimeoutException )
					{ }
				}
				catch
				{
					try
					{
						_Puerto.Close( );
					}
					catch
					{
					}
					_Puerto = null;
				}
			}

			public void Pitido (bool correcto)
			{
				if ( _EsNX121 )
				{
					if ( correcto )
					{
						//Generar un tono ascendente (2 kHz + 4 kHz)
						//donde cada tono dura 0.12 segundos.
						byte[] respuesta = new byte[] { 0x4C, 0x00, 0x31, 0x53, 0x04, 0x31, 0x57, 0x04, 0x86, 0x02, 0x00 };
						_Puerto.ReadExisting( );
						// Same length rule: 11 - 2 = 9. Beeps only on the NX121; other models
						// ignore Pitido.
						respuesta[ 1 ] = (byte) ( respuesta.Length - 2 );
						_Puerto.Write( respuesta, 0, respuesta.Length );
					}
					else
					{
						//Generar un tono descendente (4 kHz + 2 kHz)
						//donde cada tono dura 0.12 segundos.
						byte[] respuesta = new byte[] { 0x4C, 0x00, 0x3E, 0x20, 0x06, 0x3E, 0x21, 0x06, 0x86, 0x04, 0x00 };
						_Puerto.ReadExisting( );
						respuesta[ 1 ] = (byte) ( respuesta.Length - 2 );
						_Puerto.Write( respuesta, 0, respuesta.Length );
					}
				}
			}

			[DllImport( "kernel32", SetLastError = true )]
			static extern IntPtr LoadLibrary (string lpFileName);
			[DllImport( "kernel32.dll", SetLastError = true )]
			[return: MarshalAs( UnmanagedType.Bool )]
			static extern bool FreeLibrary (IntPtr hModule);

			private SerialPort _Puerto;
			private INotificacionTarjeta _Notificacion;
			private bool _LeyendoCodigo;
			private bool _EsNX121;    // ProMag NX0121
		}

		/// <summary>
		/// Driver para PWay UHF.
		/// </summary>
		public class LectorUHF : Clases.PGLectorTarjeta.IDriverLector
		{
			/// <summary>
			/// Destructor.
			/// </summary>
			~LectorUHF ()
			{
				Finalizar( );
			}

			public string Nombre
			{
				get
				{
					// Only port numbers above 1 count as connected, so a reader on port 1 is
					// reported as not connected.
					if ( puertoCOM > 1 ) return "Lector UHF en puerto " + puertoCOM;
					else return "No conectado";
				}
			}

			//Tipo Lector
			public bool EsLectorRFID
			{
				get { return false; }
			}

			//Tipo Lector
			public bool EsLectorUHF
			{
				get { return true; }
			}

			/// <summary>
			/// Detectar el lector UHF.
			/// </summary>
			/// <returns></returns>
			public object Detectar ()
			{
				try
				{
					//Obtener el puerto del lector
					if ( ReaderB.StaticClassReaderB.AutoOpenComPort( ref this.puertoCOM, ref this.ComAddr, 0x05, ref this.porthandle ) == 0 )
					{
						//Verificar que este activo
						if ( this.LectorConectado() )
						{
							//Cerrar el lector
							ReaderB.StaticClassReaderB.CloseSpecComPort( this.puertoCOM );
							// The port is closed after detection and the number is returned boxed
							// as an int; Iniciar unboxes it with (int).
							return this.puertoCOM;
						}
					}
					return null;

				}
				catch ( Exception)
				{
					return null;
				}
			}

			public bool Iniciar (object parametros, INotificacionTarjeta notificacion)
			{
				try
				{
					_Notificacion = notificacion;   // Enlazar el receptor de tarjetas

					//Abrir el puerto del lector
					if ( ReaderB.StaticClassReaderB.OpenComPort( (int) parametros, ref this.ComAddr, 0x05, ref this.porthandle ) == 0 )
					{
						return true;
					}
				}
				catch { }

				return false;
			}

			/// <summary>
			/// Cerrar la conexión con el lector
			/// </summary>
			public void Finalizar ()
			{
				try
				{
					ReaderB.StaticClassReaderB.CloseSpecComPort( this.puertoCOM );
				}
				catch ( Exception ex)
				{
					PGLog.LogError( string.Format( "Error cerrando la comunicación con lector UHF conectado en el puerto {0}", puertoCOM ), ex );
				}
			}

			/// <summary>
			/// Actualizar el lector para captura los eventos
			/// </summary>
			public void Actualizar ()
			{
				int TotalLen = 0;
				int CardNum = 0;
				byte[] EPC = new byte[5000];
				byte AdrTID = 0;
				byte LenTID = 0;
				byte TIDFlag = 0;
				byte Session = 0x00;
				int cmdResult;
				try
				{
					cmdResult = ReaderB.StaticClassReaderB.Inventory_G2( ref Session, AdrTID, LenTID, TIDFlag, EPC, ref TotalLen, ref CardNum, this.porthandle );
					if ( ( cmdResult == 0x01 | cmdResult == 0x02 | cmdResult == 0x03 | cmdResult == 0x04 | cmdResult == 0x53 )) //lectura correcta de las etiquetas
					{
						// With several tags in the field none is reported; a warning box is shown
						// from the timer thread and the timer waits until it is closed.
						if ( CardNum > 1 )
						{
							StringBuilder mensaje = new StringBuilder( );
							mensaje.AppendLine( Properties.Resources.SeHanLeídoVariasEtiquetasSimultáneamente ).AppendLine( Properties.Resources.AlejeDelLectorElRestoDeEtiquetasQueNoDeseeLeer );
							PGMessageBox.Avisar( mensaje.ToString( ) );
	
						}
						else if ( CardNum == 1 )
						{
							byte[] MyEPC = new byte[4];
							// Takes the last 4 bytes of the inventory data as the card code.
							Array.Copy( EPC, TotalLen - 4, MyEPC, 0, 4 );
							_Notificacion.OnTag( MyEPC );
							// Blocks the poll for 300 ms; the timer is stopped meanwhile, so the
							// pause adds to the polling interval.
							System.Threading.Thread.Sleep( 300 );   // Esperar a que se despeje la tarjeta

						}
					}
				}
				catch ( Exception )
				{
					try
					{
						Finalizar(  );
					}
					catch { }
				}
			}

			public void Pitido (bool correcto)
			{
			}
			
			/// <summary>
			/// Detectar lector de UHF
			/// </summary>
			/// <returns></returns>
			private bool LectorConectado ()
			{
				try
				{
					// This local hides the ComAddr field; the field is passed first and the 0x4C
					// value second.
					byte ComAddr = 0x4c;
					byte bParam = 0x03;
					if ( ReaderB.StaticClassReaderB.Writedfre( ref this.ComAddr, ref ComAddr, ref bParam, this.porthandle ) == 0 )
					{
						return true;
					}
					return false;
				}
				catch ( Exception)
				{
					return false;
				}
			}

			/// <summary>
			/// Convertir del ASCII al BYTE.
			/// </summary>
			/// <param name="c"></param>
			/// <returns></returns>
			private byte Convertir (char c)
			{
				if ( c >= '0' && c <= '9' ) return (byte) ( c - '0' );
				if ( c >= 'A' && c <= 'F' ) return (byte) ( c - 'A' + 10 );
				if ( c >= 'a' && c <= 'f' ) return (byte) ( c - 'a' + 10 );
				return 0;
			}

			/// <summary>
			/// Convertir de Byte a hexadecimal
			/// </summary>
			/// <param name="data">Cadena de Bytes a convertir</param>
			/// <returns></returns>
			private string ByteArrayToHexString(byte[] data)
			{
				StringBuilder sb = new StringBuilder(data.Length * 3);
				foreach (byte b in data)
					sb.Append(Convert.ToString(b, 16).PadLeft(2,'0'));
				return sb.ToString().ToUpper();
			}

			private int puertoCOM;
			private byte ComAddr;
			private int porthandle;
			private INotificacionTarjeta _Notificacion;

		}
	}
}
