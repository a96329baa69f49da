// Sustituto de las bibliotecas Krypton (ComponentFactory.Krypton.Ribbon). El código sólo importa este
// espacio de nombres (PGFContenedorCliente, PGDialogoLogin, PGVentanaBuscador) y no usa ninguno de sus
// tipos: basta un tipo para que el espacio de nombres exista.
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Ribbon
{
    /// <summary>Cinta de Krypton; el proyecto no la usa (su barra de herramientas es un ToolStrip).</summary>
    public class KryptonRibbon : Control
    {
        public KryptonRibbon() { Dock = DockStyle.Top; }
    }
}
