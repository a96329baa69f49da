/*
 * Provides a static logging facade over log4net. The static constructor loads log4net.xml,
 * redirects file appenders into the ClickOnce data directory when network-deployed, takes a logger
 * named after the executable and runs the first history cleanup. Each LogError or LogInfo call
 * advances a shared counter that reruns the cleanup periodically. DatosLog and DatosLogCadena read
 * back the newest part of the current log file.
 */
using log4net;
using System;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Deployment.Application;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PelveBex
{
    public static class PGLog
    {
        #region --------------------- ATRIBUTOS ------------------------
        /// <summary>
        /// Stays null if initialization throws, so the logging methods then return without writing.
        /// </summary>
        static ILog _Log4NetLogger = null;
        static int _MaxDiasHistorico = 30;
        static int _MaxIteracionesComprobacionMaxDiasHistorico = 100;
        /// <summary>
        /// Starting at -1 makes the first call raise it to 0 and run the scan; calls 2 to 100
        /// return early, and call 101 reaches 100, resets to 0 and scans again.
        /// </summary>
        static int _IteracionActual = -1;
        #endregion

        #region -------- PROPIEDADES -----------
        static string _NombreFichero = Path.Combine("Log", "Log.txt");   // el que escribe log4net.xml, con el separador del sistema
        public static string NombreFichero
        {
            set { _NombreFichero = value; }
            get { return _NombreFichero; } 

        }
        #endregion

        /// <summary>
        /// Comprueba si hay que borrar algún log según el nº de días máximos de retención que estén abajo guardados
        /// </summary>
        private static void ComprobarMaxDiasHistorico()
        {
            try
            {
                _IteracionActual++;

                if (_IteracionActual > 0 && _IteracionActual < _MaxIteracionesComprobacionMaxDiasHistorico)
                    return;

                _IteracionActual = 0;

                // The scan uses the fixed "Log" folder and "Log.txt_*" pattern, independent of
                // NombreFichero.
                string[] ficherosLog = Directory.GetFiles("Log", "Log.txt_*");

                foreach (string fichero in ficherosLog)
                {
                    // Keeps files written within the last 30 days; for example, a file last
                    // written 31 days ago is deleted.
                    if (File.GetLastWriteTime(fichero) < DateTime.Now.AddDays(-_MaxDiasHistorico))
                    {
                        try
                        {
                            // The empty catch lets a locked or undeletable file be skipped without
                            // stopping the remaining deletions.
                            File.Delete(fichero);
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        static PGLog()
        {
            try
            {
                // Any exception is swallowed, leaving _Log4NetLogger null so later log calls do
                // nothing.
                Inicializar(Path.GetFileNameWithoutExtension(Application.ExecutablePath));               
            }
            catch (Exception)
            { }
        }

        internal static void Inicializar(string nombre)
        {
            // Must run before AjustarRutaClickOnce, which walks the appenders this configuration
            // creates.
            log4net.Config.XmlConfigurator.Configure(new FileInfo("log4net.xml"));         

            try
            {
                AjustarRutaClickOnce();
            }
            catch (TypeLoadException)   // Mono no tiene System.Deployment: no hay ClickOnce
            { }

            _Log4NetLogger = LogManager.GetLogger(nombre);

            ComprobarMaxDiasHistorico();
        }

        private static void AjustarRutaClickOnce()
        {
            if (ApplicationDeployment.IsNetworkDeployed)   // Para ClickOnce, escribir en APPDATA
            {
                string appdata = ApplicationDeployment.CurrentDeployment.DataDirectory;   
                foreach (var appender in LogManager.GetRepository().GetAppenders())
                {
                    var fileAppender = appender as log4net.Appender.FileAppender;

                    if (fileAppender != null)
                    {
                        // Replaces the ${LOCALAPPDATA} placeholder with the ClickOnce data
                        // directory.
                        fileAppender.File = fileAppender.File.Replace("${LOCALAPPDATA}", appdata);

                        // Needed so the appender reopens its file at the new path.
                        fileAppender.ActivateOptions();
                    }
                }   
            }
        }

        public static void LogError(string mensaje, Exception excepcion)
        {
            ComprobarMaxDiasHistorico();

            if (_Log4NetLogger == null)
                return;

            if (excepcion != null)
                _Log4NetLogger.Error(mensaje, excepcion);
            else
                _Log4NetLogger.Error(mensaje);
        }

        public static void LogInfo(string mensaje)
        {
            ComprobarMaxDiasHistorico();

            if (_Log4NetLogger == null)
                return;

            _Log4NetLogger.Info(mensaje);
        }

        public static void LogInfoDebug(string mensaje)
        {
        }

        public static byte[] DatosLog
        {
            get
            {
                try
                {
                    // FileShare.ReadWrite lets the file be read while log4net keeps it open for
                    // writing.
                    using (FileStream fs = new FileStream(NombreFichero, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Los últimos 500000 bytes: la parte más reciente del log
                        fs.Seek(Math.Max(0, fs.Length - 500000), SeekOrigin.Begin);
                        byte[] datos = new byte[500000];
                        // A file smaller than the buffer fills only part of it; for a 120000-byte
                        // file the seek goes to 0 and this returns 120000.
                        int numeroLeido = fs.Read(datos, 0, 500000);

                        // Trims the buffer to the bytes actually read.
                        return datos.Take(numeroLeido).ToArray();
                    }
                }
                catch (Exception)
                {
                    // A missing or unreadable file yields an empty array instead of an exception.
                    return new byte[0];
                }
            }
        }

        public static string DatosLogCadena
        {
            get
            {
                try
                {
                    byte[] datos = DatosLog;

                    // Decodes with the system default encoding, so an empty DatosLog gives an
                    // empty string.
                    return System.Text.Encoding.Default.GetString(datos);
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
    }


}
