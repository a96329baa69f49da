/*
 * End-to-end tests that run the real client and server windows against a database seeded from the
 * example module's SQL script. The fixture seeds that database at most once, and the collection
 * keeps these tests from running alongside others that share it, Application.OpenForms and the
 * static PGVentana.ForzarCierre flag. Each UI test starts a WinForms timer that answers login and
 * message dialogs, shows the container and then waits with message pumping until a session exists.
 * Modal steps are queued and run by a second timer. Cleanup sets ForzarCierre, closes and
 * disposes, then resets the flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BD;
using ModuloEjemplo;
using PelveBex.Clases.Areas.PGBuscador;
using PelveBex.Clases.Areas.PGSesion;
using ServicioEjemplo;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Base de datos del sustituto de SQL con las filas de examples/ModuloEjemplo/Ejemplo.sql.
    /// </summary>
    public class BDEjemplo : ServidorSQLPrueba
    {
        /// <summary>
        /// Seeding is skipped when the example module row is already present, so building the
        /// fixture again does not insert the script's rows twice.
        /// </summary>
        public BDEjemplo()
        {
            using (var bd = new BDDataContext())
                if (bd.PGT_Modulos.Any(m => m.ID == ModuloEjemplo.ModuloEjemplo.IDModulo)) return;
            // Walks up the parent folders from the build output until one holds the solution file,
            // so the script path resolves wherever the tests are built.
            string raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(raiz, "PelveBex.sln"))) raiz = Path.GetDirectoryName(raiz);
            string script = File.ReadAllText(Path.Combine(raiz, "examples", "ModuloEjemplo", "Ejemplo.sql"));
            using (SqlConnection conexion = BDDataContext.AsSQLConnection())
            {
                // The script is split on GO at a line start because that batch separator is not
                // SQL. Each batch runs as its own command, so "CREATE ...\nGO\nINSERT ..." becomes
                // two commands.
                foreach (string lote in script.Split(new[] { "\nGO" }, StringSplitOptions.None))
                {
                    // Only whole lines that begin with "--" after indentation are removed; inline
                    // comments stay. A batch left empty, such as one made only of comments, is
                    // skipped on the next line.
                    string sql = string.Join("\n", lote.Split('\n').Where(l => !l.TrimStart().StartsWith("--"))).Trim();
                    if (sql != "") using (var cmd = new SqlCommand(sql, conexion)) cmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// With parallelization disabled, tests in this collection do not run at the same time as other
    /// collections.
    /// </summary>
    [CollectionDefinition("Ejemplo", DisableParallelization = true)]
    public class ColeccionEjemplo { }

    /// <summary>
    /// El ejemplo de examples/ModuloEjemplo pasado por el código del propio cliente y del propio servidor.
    /// </summary>
    [Collection("Ejemplo")]
    public class EjemploTests : IClassFixture<BDEjemplo>
    {
        #region Ayudas

        /// <summary>
        /// Espera bombeando mensajes: los diálogos y los Invoke de los programas corren en este hilo.
        /// </summary>
        static bool Esperar(Func<bool> condicion, int ms = 20000)
        {
            // Polls about every 20 ms and calls DoEvents between checks so timers and marshalled
            // callbacks on this thread can run. The result is the condition evaluated once more
            // after the loop, so a condition that turns true right at the deadline still passes.
            var fin = DateTime.UtcNow.AddMilliseconds(ms);
            while (!condicion() && DateTime.UtcNow < fin) { Application.DoEvents(); Thread.Sleep(20); }
            return condicion();
        }

        /// <summary>
        /// Contesta los diálogos modales de los programas: inicia sesión como admin/admin y cierra
        /// los mensajes, anotando su texto.
        /// </summary>
        static System.Windows.Forms.Timer ContestarDialogos(List<string> mensajes)
        {
            // A WinForms timer ticks on the UI thread whenever messages are pumped, including
            // inside a modal ShowDialog loop, so it can answer a dialog that is blocking the test.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied first because closing a form inside the loop changes
                // Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f is PGDialogoLogin login && login.Visible)
                    {
                        login.Login = "admin";
                        login.Password = "admin";
                        // Setting DialogResult on a modal form ends its ShowDialog loop, and the
                        // caller sees OK.
                        login.DialogResult = DialogResult.OK;
                    }
                    else if (f.GetType().Name == "PGMessageBox_Ventana" && f.Visible)
                    {
                        // All non-empty label texts of the message window are joined with spaces
                        // and recorded before it is closed.
                        mensajes.Add(string.Join(" ", Textos(f)));
                        f.Close();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Licencia en memoria el módulo del ejemplo en la sesión del cliente (como lo haría una
        /// licencia que lo incluyera) y registra así sus ventanas.
        /// </summary>
        static void LicenciarEjemplo(PGFContenedorCliente contenedor)
        {
            // Reuses the session produced by the login and adds a section, ID 90, holding the
            // example module with only its persons apartado.
            PGSesion sesion = ((PGIContenedorCliente)contenedor).Sesion;
            sesion.InfoSecciones.Add(new InfoSeccion { ID = 90, Nombre = "Ejemplo", Modulos = new List<InfoModulo>
            {
                new InfoModulo { ID = ModuloEjemplo.ModuloEjemplo.IDModulo, Apartados = new List<InfoApartado> { new InfoApartado { ID = ModuloEjemplo.ModuloEjemplo.IDApartadoPersonas } } }
            } });
            // The private method is invoked with a module list holding only the example module, so
            // that module is the one paired with the added section.
            typeof(PGFContenedorCliente).GetMethod("EstablecerSesion", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(contenedor, new object[] { sesion, new List<PGModulo> { new ModuloEjemplo.ModuloEjemplo() } });
        }

        /// <summary>
        /// Atiende los diálogos modales de entidad que se abran, cada uno con el paso siguiente.
        /// </summary>
        static System.Windows.Forms.Timer AtenderDialogosModales(Queue<Action<PGDialogoModal, VentanaPersona>> pasos)
        {
            // Each tick runs at most one step, on the first visible modal whose control is a
            // person window. A step that presses accept and fails validation leaves the dialog
            // open, so the next queued step is applied to that same dialog on a later tick. With
            // the queue empty, dialogs are left alone.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dm = Application.OpenForms.OfType<PGDialogoModal>().FirstOrDefault(f => f.Visible && f.Control is VentanaPersona);
                if (dm != null && pasos.Count > 0) pasos.Dequeue()(dm, (VentanaPersona)dm.Control);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Elementos pulsables del menú privado de la ventana (campo de la clase indicada).
        /// </summary>
        static List<ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem> ElementosMenu(object ventana, Type clase, string campo)
        {
            // Reads the private context menu field by reflection and flattens its item groups into
            // their clickable items. Entries that are not item groups are ignored.
            var menu = (ComponentFactory.Krypton.Toolkit.KryptonContextMenu)clase.GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ventana);
            return menu.Items.OfType<ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems>()
                .SelectMany(g => g.Items.OfType<ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem>()).ToList();
        }

        /// <summary>
        /// Searches every descendant for the named button. Single throws if none or more than one
        /// match.
        /// </summary>
        static void Pulsar(PGDialogoModal dm, string boton)
        {
            ((Button)dm.Controls.Find(boton, true).Single()).PerformClick();
        }

        /// <summary>
        /// Depth-first walk that yields non-empty label texts in control order and recurses into
        /// every child.
        /// </summary>
        static IEnumerable<string> Textos(Control c)
        {
            foreach (Control h in c.Controls)
            {
                if (h is Label && !string.IsNullOrEmpty(h.Text)) yield return h.Text;
                foreach (string t in Textos(h)) yield return t;
            }
        }

        #endregion

        [Fact]
        public void Cliente_SinLicenciaNoRegistraElModulo_LicenciadoGuardaBuscaAbreEliminaYAudita()
        {
            var mensajes = new List<string>();
            var dialogos = ContestarDialogos(mensajes);
            var contenedor = new PGFContenedorCliente();
            // El servidor al que se enlaza el cliente (la dirección de la fila 1 de la configuración).
            var servidor = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, PGConfiguracionNucleo.DeBD().DireccionServidor.Puerto);
            // The listener is started before the client is shown so that its connection during
            // startup finds the port open.
            servidor.Start();
            System.Net.Sockets.Socket enlace = null;
            try
            {
                // Arranque real: BD, licencia (no hay: se avisa), módulos de Modulo_*.dll, inicio de sesión.
                contenedor.Show();
                // The login dialog is answered by the timer, after which the session is set.
                Assert.True(Esperar(() => ((PGIContenedorCliente)contenedor).Sesion != null));
                Assert.True(Esperar(() => servidor.Pending()));
                // The accepted socket is kept so that, after the client closes, the test can check
                // that the client ended the connection.
                enlace = servidor.AcceptSocket();
                PGIContenedorCliente cliente = contenedor;
                Assert.DoesNotContain(cliente.Sesion.Modulos, m => m is ModuloEjemplo.ModuloEjemplo);
                // Without a licence the example entity has no registered window, so asking to open
                // it throws.
                Assert.Throws<Exception>(() => cliente.AbrirVentanaEntidad(typeof(EntidadPersona), null));

                // Con el módulo licenciado en memoria y la auditoría activa (ActivarAuditoria de la fila 1).
                LicenciarEjemplo(contenedor);
                // Auditing is switched on here so the save, view and delete below each leave an
                // audit row, which is checked at the end.
                cliente.ConfiguracionNucleo.ActivarAuditoria = true;
                cliente.AbrirVentanaEntidad(typeof(EntidadPersona), null);
                var ventana = (VentanaPersona)contenedor.VentanaActiva;
                ventana.Gestor["NombreCompleto"].Valor = "";
                // An empty required name makes Guardar return false, and the message shows up in
                // the private error menu that PGVentana holds.
                Assert.False(ventana.Guardar());
                Assert.Contains("El campo 'Nombre completo' es obligatorio.", ElementosMenu(ventana, typeof(PGVentana), "_MenuErrores").Select(i => i.Text));
                ventana.Gestor["NombreCompleto"].Valor = "Diego Prueba Ejemplo";
                ventana.Gestor["Email"].Valor = "diego@ejemplo.example";
                Assert.True(ventana.Guardar());
                // The ID assigned on save is kept to find the same record later in the search
                // window and in the database.
                int id = ventana.ID.Value;
                Assert.Equal("Diego Prueba Ejemplo", ventana.Text);
                ventana.Close();

                // En el buscador, el menú de la fila (clic derecho) abre la persona.
                cliente.AbrirBuscadorEntidad(typeof(EntidadPersona));
                PGVentanaCliente buscador = contenedor.VentanaActiva;
                // The search window's base class holds the private members read by reflection
                // below.
                Type claseBuscador = buscador.GetType().BaseType;   // PGVentanaBuscador (interna)
                ((Button)buscador.Controls.Find("_BBuscar", true).Single()).PerformClick();
                DataGridView rejilla = buscador.Controls.Find("_GridResultados", true).Cast<DataGridView>().Single(g => g.Visible);
                rejilla.ClearSelection();
                // The selection is cleared first so that only the saved person's row is selected.
                // Single fails if that name is missing or appears in more than one row.
                rejilla.Rows.Cast<DataGridViewRow>().Single(f => f.Cells.Cast<DataGridViewCell>().Any(c => "Diego Prueba Ejemplo".Equals(c.Value))).Selected = true;
                ((PGModoVisualizacionBuscador)claseBuscador.GetProperty("ModoVisualizacionActual").GetValue(buscador)).OnSeleccionMenu();
                var menu = ElementosMenu(buscador, claseBuscador, "_MenuAcciones");
                // After the row menu is built for the selection, its first two entries are the
                // generic actions, and a further entry names the selected record.
                Assert.Equal(new[] { "Abrir elementos", "Eliminar elementos" }, menu.Select(i => i.Text).Take(2));
                Assert.Contains("Abrir ficha 'Diego Prueba Ejemplo'", menu.Select(i => i.Text));
                // The first entry opens the selected elements, so the active window becomes the
                // reloaded person.
                menu[0].PerformClick();
                var recargada = (VentanaPersona)contenedor.VentanaActiva;
                Assert.Equal(id, recargada.ID);
                Assert.Equal("diego@ejemplo.example", recargada.Gestor["Email"].Valor);
                // A record that has just been loaded reports no pending changes.
                Assert.False(recargada.HayDatosModificados());

                recargada.Eliminar();
                using (var bd = new BDDataContext())
                {
                    Assert.False(bd.PAC_Personas.Any(p => p.ID == id));
                    // Guardar (2), ver (1) y eliminar (3), en el apartado de personas.
                    Assert.Equal(new[] { 2, 1, 3 }, bd.PGT_AccionAuditoriaEntidads.Where(a => a.IDEntidad == id && a.IDApartado == ModuloEjemplo.ModuloEjemplo.IDApartadoPersonas)
                        .OrderBy(a => a.ID).Select(a => a.IDTipoAccionEntidad).ToArray());
                }
            }
            finally
            {
                // The flag is set only while closing so that windows close without prompting. It
                // is reset so other tests see the default again.
                PGVentana.ForzarCierre = true;
                contenedor.Close();
                contenedor.Dispose();
                PGVentana.ForzarCierre = false;
                dialogos.Dispose();
                servidor.Stop();
            }
            // Al cerrarse, el cliente ha terminado su enlace con el servidor.
            enlace.ReceiveTimeout = 5000;
            // Receive returns 0 once the peer closes the connection. With the 5-second receive
            // timeout, a client that never closes makes Receive throw instead of blocking forever.
            while (enlace.Receive(new byte[4096]) > 0) { }
        }

        [Fact]
        public void Cliente_VentanasModalesDeLaPersona()
        {
            var mensajes = new List<string>();
            var dialogos = ContestarDialogos(mensajes);
            var contenedor = new PGFContenedorCliente();
            // Observations from the modal steps are collected in order and compared once at the
            // end.
            var vistos = new List<object>();
            var pasos = new Queue<Action<PGDialogoModal, VentanaPersona>>();
            var modales = AtenderDialogosModales(pasos);
            try
            {
                contenedor.Show();
                Assert.True(Esperar(() => ((PGIContenedorCliente)contenedor).Sesion != null));
                LicenciarEjemplo(contenedor);
                PGIContenedorCliente cliente = contenedor;
                int idAna;
                // The seeded person's ID is read from the database instead of being assumed.
                using (var bd = new BDDataContext())
                    idAna = bd.PAC_Personas.First(p => p.NombreCompleto == "Ana García López").ID;

                // Persona sembrada: se ve con sus datos; sin nombre no se acepta; corregida se guarda.
                pasos.Enqueue((dm, v) => { vistos.Add(v.Gestor["NombreCompleto"].Valor); v.Gestor["NombreCompleto"].Valor = ""; Pulsar(dm, "_BAceptar"); vistos.Add(dm.Visible && v.Enabled); vistos.AddRange(v.Gestor.DarErroresValidacion()); });
                // This second step is applied on a later tick to the same dialog, which stayed
                // open after the failed accept.
                pasos.Enqueue((dm, v) => { v.Gestor["NombreCompleto"].Valor = "Ana García Modal"; Pulsar(dm, "_BAceptar"); });
                // The call blocks in the modal loop while the timer runs both steps, then returns
                // the ID of the saved person.
                Assert.Equal(idAna, cliente.AbrirEntidadModal(typeof(EntidadPersona), idAna));

                // Nueva persona creada desde el diálogo.
                pasos.Enqueue((dm, v) => { v.Gestor["NombreCompleto"].Valor = "Carla Modal"; Pulsar(dm, "_BAceptar"); });
                // Returns the ID of the person created in the dialog, which is used below to check
                // and delete it.
                int? idCarla = cliente.CrearEntidadModal(typeof(EntidadPersona));

                // Ventana estática cancelada: devuelve null y no guarda; la segunda vez reutiliza el diálogo.
                pasos.Enqueue((dm, v) => { v.Gestor["NombreCompleto"].Valor = "No guardar"; Pulsar(dm, "_BCancelar"); });
                // Cancelling returns null, and the edited name is not stored.
                Assert.Null(cliente.AbrirEntidadModalStatic(typeof(EntidadPersona), idAna));
                pasos.Enqueue((dm, v) => { vistos.Add(v.Enabled); vistos.Add(dm.Visible); Pulsar(dm, "_BCancelar"); });
                Assert.Null(cliente.AbrirEntidadModalStatic(typeof(EntidadPersona), idAna));
                // Expected, in order: the seeded name shown, the dialog still visible and enabled
                // after the failed accept, the validation message, then enabled and visible for
                // the reused static dialog.
                Assert.Equal(new object[] { "Ana García López", true, "El campo 'Nombre completo' es obligatorio.", true, true }, vistos);

                using (var bd = new BDDataContext())
                {
                    Assert.Equal("Ana García Modal", bd.PAC_Personas.Single(p => p.ID == idAna).NombreCompleto);
                    Assert.Equal("Carla Modal", bd.PAC_Personas.Single(p => p.ID == idCarla).NombreCompleto);
                    // Deja la persona sembrada como estaba para las demás pruebas.
                    bd.PAC_Personas.Single(p => p.ID == idAna).NombreCompleto = "Ana García López";
                    bd.PAC_Personas.DeleteOnSubmit(bd.PAC_Personas.Single(p => p.ID == idCarla));
                    // Restores the seeded name and deletes the created person in one submit,
                    // leaving the shared database as the fixture created it.
                    bd.SubmitChanges();
                }
            }
            finally
            {
                // The modal timer is stopped first so that no queued step runs while windows are
                // closing.
                modales.Dispose();
                PGVentana.ForzarCierre = true;
                contenedor.Close();
                contenedor.Dispose();
                PGVentana.ForzarCierre = false;
                dialogos.Dispose();
            }
        }

        [Fact]
        public void Buscador_EncuentraUnaPersonaSembrada()
        {
            // Uses the module's single window's search configuration directly, with no window
            // shown.
            PGConfigBuscador config = new ModuloEjemplo.ModuloEjemplo().Ventanas.Single().ConfigBuscador;
            config.Validar();

            // Búsqueda global (la de por defecto de la ventana del buscador).
            config.ValorBusquedaGlobal = "García";
            // The global search must match exactly one seeded row, since Single fails on zero or
            // several.
            DataRow fila = config.Buscar().Rows.Cast<DataRow>().Single();
            Assert.Equal("Ana García López", fila["NombreCompleto"]);
            Assert.Equal("ana.garcia@ejemplo.example", fila["Email"]);

            // Criterio de texto por nombre.
            config.ValorBusquedaGlobal = "";
            // The global value is cleared so that only the field criterion filters the results.
            config.BusquedaPorCamposActiva = true;
            config.CamposBusqueda.Single().Valor = "Martín";
            fila = config.Buscar().Rows.Cast<DataRow>().Single();
            Assert.Equal("Bruno Martín Ruiz", fila["NombreCompleto"]);
            // The configuration links its results to the persons entity.
            Assert.Equal(typeof(EntidadPersona), config.LinksEntidad.Single().ClaseEntidad);
        }

        [Fact]
        public void Servidor_CargaEIniciaElServicio_QueCuentaElTimerYContestaPorTCP()
        {
            string carpeta = Environment.CurrentDirectory;
            // The working folder is switched to the test output folder for the server's startup
            // and restored in the finally block.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var mensajes = new List<string>();
            var dialogos = ContestarDialogos(mensajes);
            var servidor = new PGFContenedorServidor("Prueba del ejemplo");
            var respuestas = new List<PGEvento>();
            var cliente = new PGClienteEventosTCP();
            try
            {
                // Arranque real: Servicio_*.dll de la carpeta, alta en PGT_Servicio, puerta de licencia,
                // página, servidor TCP e inicio de los servicios activos.
                servidor.Show();
                // Waits until startup has brought at least one service to the active state.
                Assert.True(Esperar(() => servidor.Servicios.Any(s => s.EstadoServicio == PGServicio.TipoEstadoServicio.Activo)));
                var servicio = (ServicioEjemplo.ServicioEjemplo)servidor.Servicios.Single(s => s is ServicioEjemplo.ServicioEjemplo);
                Assert.Equal("Hola", ((ConfiguracionServicioEjemplo)servicio.Configuracion).Saludo);
                // The service's stored configuration is XML whose root element is named after its
                // configuration class.
                using (var bd = new BDDataContext())
                    Assert.Equal("ConfiguracionServicioEjemplo", bd.PGT_Servicios.Single(s => s.ID == ServicioEjemplo.ServicioEjemplo.ID_SERVICIO).Configuracion.Name.LocalName);

                // At least two timer events prove the service's timer keeps running after it
                // starts.
                Assert.True(Esperar(() => servicio.EventosTimer >= 2));

                // The event list is locked both here and wherever it is read.
                cliente.EventoRecibido += (c, e) => { lock (respuestas) respuestas.Add(e); };
                cliente.ConectarSincrono(PGDireccionTCP.LocalHost(((PGIContenedorServidor)servidor).ConfiguracionNucleo.DireccionServidor.Puerto));
                // The greeting text is echoed back with the service's configured salutation,
                // giving "Hola, cliente de prueba".
                cliente.EnviarEvento(new PGEvento_SaludoEjemplo { Texto = "cliente de prueba" });

                Assert.True(Esperar(() => { lock (respuestas) return respuestas.OfType<PGEvento_RespuestaSaludoEjemplo>().Any(); }));
                var respuesta = respuestas.OfType<PGEvento_RespuestaSaludoEjemplo>().First();
                Assert.Equal("Hola, cliente de prueba", respuesta.Texto);
                // The reply carries the service's timer count, already at least 2 from the earlier
                // wait.
                Assert.True(respuesta.EventosTimer >= 2);
                Assert.Equal("cliente de prueba", servicio.UltimoSaludo);
            }
            finally
            {
                cliente.Desconectar();
                // Cierre sin la pregunta al usuario, como cuando el propio servidor fuerza el cierre.
                typeof(PGFContenedorServidor).GetField("_ForzarCierre", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(servidor, true);
                servidor.Close();
                servidor.Dispose();
                dialogos.Dispose();
                // Puts back the working folder saved at the start so later tests are unaffected.
                Environment.CurrentDirectory = carpeta;
            }
        }
    }
}
