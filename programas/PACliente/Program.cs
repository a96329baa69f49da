using System;
using System.Windows.Forms;

namespace PACliente
{
    /// <summary>
    /// Programa cliente: abre la ventana principal, que conecta con la BD, pide el inicio de sesión
    /// y muestra la página de inicio.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new PelveBex.PGFContenedorCliente());
        }
    }
}
