using System.Collections.Generic;
using Xunit;

namespace PelveBex.Tests
{
    public class ClienteTests
    {
        /// <summary>
        /// Los permisos de la sesión se buscan con el apartado registrado por la ventana, que es otra
        /// instancia del mismo apartado: la clave es el ID.
        /// </summary>
        [Fact]
        public void PGApartado_ClaveDePermisos_PorID()
        {
            var permisos = new Dictionary<PGApartado, PGPermisoApartado>
            {
                [new PGApartado { ID = 7, Nombre = "Clientes" }] = new PGPermisoApartado { Modificar = true },
                [new PGApartado { ID = 8, Nombre = "Proveedores" }] = new PGPermisoApartado { Modificar = false },
            };

            Assert.True(permisos[new PGApartado { ID = 7 }].Modificar);
            Assert.False(permisos[new PGApartado { ID = 8 }].Modificar);
            Assert.DoesNotContain(new PGApartado { ID = 9 }, permisos.Keys);
        }
    }
}
