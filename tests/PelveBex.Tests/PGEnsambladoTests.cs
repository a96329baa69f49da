/*
 * Checks which subclasses PGEnsamblado's assembly scan returns (only public, non-abstract ones,
 * keyed by simple name) and that a missing assembly file gives an empty result rather than an
 * error.
 */
using System.Reflection;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// The abstract base, an abstract intermediate and an internal class are all excluded, leaving
    /// only the public concrete class.
    /// </summary>
    public abstract class ServicioBasePrueba { }
    public abstract class ServicioAbstractoPrueba : ServicioBasePrueba { }
    public class ServicioConcretoPrueba : ServicioAbstractoPrueba { }
    internal class ServicioInternoPrueba : ServicioBasePrueba { }

    public class PGEnsambladoTests
    {
        [Fact]
        public void LeerSubClasesEnsamblado_SoloSubclasesPublicasConcretas()
        {
            var clases = PGEnsamblado.LeerSubClasesEnsamblado(Assembly.GetExecutingAssembly(), typeof(ServicioBasePrueba));

            // Keys are simple type names, without namespace.
            Assert.Equal(new[] { "ServicioConcretoPrueba" }, clases.Keys);
            Assert.Equal(typeof(ServicioConcretoPrueba), clases["ServicioConcretoPrueba"]);
        }

        [Fact]
        public void LeerSubClasesFichero_FicheroInexistente_DevuelveVacio()
        {
            // A file that does not exist yields an empty map instead of an exception.
            Assert.Empty(PGEnsamblado.LeerSubClasesFichero("no_existe_Servicio_X.dll", typeof(ServicioBasePrueba)));
        }
    }
}
