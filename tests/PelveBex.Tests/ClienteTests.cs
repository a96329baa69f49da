using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGSesion;
using Xunit;

namespace PelveBex.Tests
{
    public class ClienteTests
    {
        #region Clases de prueba

        /// <summary>
        /// Entidad en memoria con nombre obligatorio.
        /// </summary>
        public class EntidadPrueba : PGEntidad
        {
            public static Dictionary<int, string> Almacen = new Dictionary<int, string>();
            int? _ID;
            public string Nombre = "";
            public override int? ID { get { return _ID; } }
            public override void Nuevo() { _ID = null; Nombre = ""; }
            public override void Cargar(int id) { _ID = id; Nombre = Almacen[id]; }
            public override void Validar()
            {
                if (Nombre == "") throw new Excepcion_ListaErrores(new List<string> { "El nombre es obligatorio." });
            }
            public override void Guardar() { if (_ID == null) _ID = Almacen.Count + 1; Almacen[_ID.Value] = Nombre; }
            public override bool Eliminar(PGIContenedorCliente contenedor) { return Almacen.Remove(_ID.Value); }
            public override bool HayDatosModificados() { return false; }
        }

        public class EntidadPruebaHija : EntidadPrueba { }

        public class VentanaPrueba : PGVentanaEntidad, PGIFormularioEntidad
        {
            public TextBox TBNombre = new TextBox();
            Type PGIFormularioEntidad.ClaseEntidad { get { return typeof(EntidadPrueba); } }
            void PGIFormularioEntidad.EscribirDatosEnControles() { TBNombre.Text = ((EntidadPrueba)Entidad).Nombre; }
            void PGIFormularioEntidad.LeerDatosDeControles() { ((EntidadPrueba)Entidad).Nombre = TBNombre.Text; }
            bool PGIFormularioEntidad.ValidarControles() { return true; }
        }

        class ModuloPrueba : PGModulo
        {
            readonly int _ID;
            public ModuloPrueba(int id, params int[] apartados)
            {
                _ID = id;
                Apartados = apartados.Select(a => new PGApartado { ID = a, Auditable = true }).ToList();
            }
            public override int ID { get { return _ID; } }
        }

        /// <summary>
        /// Ventana principal con la ventana de EntidadPrueba registrada y la configuración por defecto
        /// (sin mostrarla: no arranca).
        /// </summary>
        static PGFContenedorCliente ContenedorConRegistro()
        {
            var contenedor = new PGFContenedorCliente();
            var registro = new List<PGFContenedorCliente.InfoVentanaCliente>
            {
                new PGFContenedorCliente.InfoVentanaCliente { ClaseEntidad = typeof(EntidadPrueba), ClaseVentana = typeof(VentanaPrueba) }
            };
            typeof(PGFContenedorCliente).GetField("_InfoVentanas", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(contenedor, registro);
            typeof(PGFContenedorCliente).GetField("_ConfiguracionNucleo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(contenedor, new PGConfiguracionNucleo());
            return contenedor;
        }

        #endregion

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

        /// <summary>
        /// Solo llegan a la sesión los módulos cuyo ID tiene fila licenciada, con los apartados que el
        /// perfil permite; los demás apartados de esos módulos siguen notificándose al servidor.
        /// </summary>
        [Fact]
        public void RellenarSesion_UneModulosPorID()
        {
            var sesion = new PGSesion();
            sesion.InfoSecciones = new List<InfoSeccion>
            {
                new InfoSeccion { ID = 1, Nombre = "Ventas", Modulos = new List<InfoModulo>
                {
                    new InfoModulo { ID = 10, Nombre = "Clientes", Apartados = new List<InfoApartado> { new InfoApartado { ID = 101 } } }
                } }
            };

            List<PGApartado> licenciados = PGFContenedorCliente.RellenarSesion(sesion, new PGModulo[] { new ModuloPrueba(10, 101, 102), new ModuloPrueba(20, 201) });

            PGModulo modulo = Assert.Single(sesion.Modulos);
            Assert.Equal(10, modulo.ID);
            Assert.Equal(1, modulo.IDSeccion);
            Assert.Equal("Clientes", modulo.Nombre);
            Assert.Equal(new[] { 101 }, sesion.Apartados.Select(a => a.ID));
            Assert.Equal(new[] { 101, 102 }, licenciados.Select(a => a.ID));
            Assert.False(sesion.PermisoApartado[new PGApartado { ID = 102 }].Modificar);
            Assert.Equal(1, Assert.Single(sesion.Secciones).ID);
        }

        /// <summary>
        /// El registro de ventanas encuentra la ventana por la clase de la entidad, por una subclase
        /// suya y por el nombre corto o completo; una clase sin registro es un error.
        /// </summary>
        [Fact]
        public void RegistroVentanas_BuscaPorClaseSubclaseYNombre()
        {
            using (var contenedor = ContenedorConRegistro())
            {
                Assert.Equal(typeof(VentanaPrueba), contenedor.ClaseVentanaDeClaseEntidad(typeof(EntidadPrueba)));
                Assert.Equal(typeof(VentanaPrueba), contenedor.ClaseVentanaDeClaseEntidad(typeof(EntidadPruebaHija)));
                Assert.Equal(typeof(EntidadPrueba), ((PGIContenedorCliente)contenedor).ClaseDeEntidad("EntidadPrueba"));
                Assert.Equal(typeof(EntidadPrueba), contenedor.InfoVentanaDeClaseEntidad(typeof(EntidadPrueba).FullName).ClaseEntidad);
                Assert.ThrowsAny<Exception>(() => contenedor.ClaseVentanaDeClaseEntidad(typeof(string)));
            }
        }

        /// <summary>
        /// Guardar con un error de validación de la entidad no guarda y lo muestra en la ventana;
        /// corregido, guarda y recarga con el ID nuevo; Eliminar borra el elemento.
        /// </summary>
        [Fact]
        public void VentanaEntidad_GuardarValidaYEliminar()
        {
            using (var contenedor = ContenedorConRegistro())
            using (var ventana = new VentanaPrueba())
            {
                EntidadPrueba.Almacen.Clear();
                ventana.Nuevo();

                Assert.False(ventana.Guardar());
                Assert.True(ventana.HayErrores);
                Assert.Empty(EntidadPrueba.Almacen);

                ventana.TBNombre.Text = "Ferretería López";
                Assert.True(ventana.Guardar());
                Assert.False(ventana.HayErrores);
                Assert.Equal(1, ventana.ID);
                Assert.Equal("Ferretería López", EntidadPrueba.Almacen[1]);

                ventana.Eliminar();
                Assert.Empty(EntidadPrueba.Almacen);
            }
        }
    }
}
