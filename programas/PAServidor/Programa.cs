using System;
using System.IO;
using System.Windows.Forms;
using PelveBex;

namespace PAServidor
{
    /// <summary>
    /// Arranque del servidor PAServidor.
    /// </summary>
    static class Programa
    {
        /// <summary>
        /// Punto de entrada: fija el directorio actual en la carpeta del programa (los servicios,
        /// log4net.xml y el log se buscan ahí) y abre la ventana del servidor como primer
        /// formulario. Los argumentos "reboot" y "multiserver" los lee la propia ventana de la
        /// línea de órdenes.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string titulo = "PAServidor" + (args.Length > 0 ? " (" + string.Join(" ", args) + ")" : "");
            Application.Run(new PGFContenedorServidor(titulo));
        }
    }
}
