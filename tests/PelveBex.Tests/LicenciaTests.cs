/*
 * Tests how the license limits which services a server loads, which modules a session shows, and
 * what limit each resource type, module and service gets. They also cover how an unsigned license
 * row is rejected and how a voice note is stored against an alert trigger. LicenciaTests works on
 * PGLicencia objects in memory. LicenciaBDTests writes rows into the shared test database and
 * deletes them in finally blocks, so the next test starts from the same state. The first database
 * test expects no license row, which depends on the unsigned-row test deleting every license row
 * it leaves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BD;
using PelveBex.Clases.Areas.NotasDeVoz;
using PelveBex.Clases.Areas.PGSesion;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Servicios que el servidor encuentra en el ensamblado de pruebas, uno con licencia y otro sin ella.
    /// </summary>
    public abstract class ServicioPruebaLicencia : PGServicio
    {
        /// <summary>
        /// The window class, start, stop, event handling, image and received event list are all
        /// empty or null; the subclasses differ only in ID, name and RequiereLicencia.
        /// </summary>
        protected override Type ClaseVentana { get { return null; } }
        protected override void OnIniciar() { }
        protected override void OnFinalizar() { }
        protected override void OnProcesarEvento(PGEvento evento) { }
        public override string Descripcion { get { return Nombre; } }
        public override System.Drawing.Image Imagen { get { return null; } }
        public override List<Type> ClasesEventoRecepcion { get { return new List<Type>(); } }
    }

    /// <summary>
    /// It must stay public and concrete, because LeerSubClasesFichero returns only public concrete
    /// subclasses.
    /// </summary>
    public class ServicioConLicenciaPrueba : ServicioPruebaLicencia
    {
        public override int IDServicio { get { return 91201; } }
        public override string Nombre { get { return "Con licencia"; } }
        public override bool RequiereLicencia { get { return true; } }
    }

    public class ServicioSinLicenciaPrueba : ServicioPruebaLicencia
    {
        public override int IDServicio { get { return 91202; } }
        public override string Nombre { get { return "Sin licencia"; } }
        public override bool RequiereLicencia { get { return false; } }
    }

    public class LicenciaTests
    {
        [Fact]
        public void GetLimite_Licencia2019_SoloLoLicenciado_AntiguaSinLimite_YDeshabilitarBaja()
        {
            // Licencia2019 is set here, so limits come from the configured tables; the default
            // license further down shows what happens without it.
            PGLicencia l = new PGLicencia { Licencia2019 = true, NumeroTerminalesInstalados = 10, DispositivosMoviles = 3 };
            l.LimiteRecursos = new SerializableDictionary<int, int> { { -11, 4 } };
            l.ModulosLicenciados.AddRange(new[] { 5, 6 });
            l.LimiteUsuariosModulo.Add(5, 7);
            l.LimiteUsuariosModulo.Add(6, 7);
            l.ModulosTemporales.Add(6, DateTime.UtcNow.AddDays(-2));

            // -11 is a key of LimiteRecursos, so its value 4 is returned; -2 is not a key, so it
            // gets TramoSinElementos.
            Assert.Equal(4, l.GetLimiteTipoRecurso(-11));
            Assert.Equal(PGLicencia.TramoSinElementos, l.GetLimiteTipoRecurso(-2));
            // An ID absent from LimiteRecursos gets TramoSinElementos when the second argument is
            // true and TramoSinLimite when it is omitted.
            Assert.Equal(PGLicencia.TramoSinElementos, l.GetLimiteTipoRecurso(12345, true));
            Assert.Equal(PGLicencia.TramoSinLimite, l.GetLimiteTipoRecurso(12345));
            // The test expects -5 to follow NumeroTerminalesInstalados: 10 here, 0 once it is
            // zeroed below.
            Assert.Equal(10, l.GetLimiteTipoRecurso(-5));
            // Module 5 is licensed and has 7 in LimiteUsuariosModulo, so 7 is returned. Module 6
            // has the same 7, but its ModulosTemporales entry ended two days ago.
            Assert.Equal(7, l.GetLimiteUsuariosModulo(5));
            Assert.Equal(PGLicencia.TramoSinElementos, l.GetLimiteUsuariosModulo(6));   // caducado
            Assert.Equal(PGLicencia.TramoSinElementos, l.GetLimiteUsuariosModulo(8));   // no licenciado
            // Service 1 appears in no list of this license, so it gets no elements.
            Assert.Equal(PGLicencia.TramoSinElementos, l.GetLimiteUsuariosServicio(1));

            // Lo que hace DeshabilitarLicencia en el servidor: los límites bajan a 0.
            l.NumeroTerminalesInstalados = 0;
            l.DispositivosMoviles = 0;
            // Once both counts are 0, -77 also reads 0; its value before zeroing is not asserted.
            Assert.Equal(0, l.GetLimiteTipoRecurso(-5));
            Assert.Equal(0, l.GetLimiteTipoRecurso(-77));

            // A default PGLicencia has Licencia2019 off, so resource and module limits are
            // unbounded. ModoDesarrollo gives a service limit of 10.
            PGLicencia antigua = new PGLicencia();
            Assert.Equal(PGLicencia.TramoSinLimite, antigua.GetLimiteTipoRecurso(-11));
            Assert.Equal(PGLicencia.TramoSinLimite, antigua.GetLimiteUsuariosModulo(5));
            Assert.Equal(10, new PGLicencia { ModoDesarrollo = true }.GetLimiteUsuariosServicio(1));
        }
    }

    /// <summary>
    /// Pruebas que escriben filas (licencia, módulos, audio) en la base de datos de la colección.
    /// </summary>
    [Collection("ServidorSQL")]
    public class LicenciaBDTests
    {
        /// <summary>
        /// xUnit does not run tests of the "ServidorSQL" collection in parallel, so these tests see
        /// each other's rows only in sequence.
        /// </summary>
        [Fact]
        public void SinFila_ElServidorNoCargaServiciosConLicencia_YLaSesionNoTieneModulos()
        {
            string error;
            // With no license row, reading yields an empty error and no licensed services, not a
            // failure.
            PGLicencia licencia = PGFContenedorCliente.LeerLicencia(out error, true, true);
            Assert.Equal("", error);
            Assert.Empty(licencia.ServiciosLicenciados);

            // Como el arranque del servidor: clases de PGServicio del fichero y condición de licencia.
            List<PGServicio> cargados = PGEnsamblado.LeerSubClasesFichero(typeof(LicenciaTests).Assembly.Location, typeof(PGServicio)).Values
                .Where(t => typeof(ServicioPruebaLicencia).IsAssignableFrom(t))
                .Select(t => (PGServicio)Activator.CreateInstance(t))
                .Where(s => !(s.RequiereLicencia && !licencia.ServiciosLicenciados.Contains(s.IDServicio) && !licencia.ServiciosLicenciados.Any(c => s.ServiciosCompañerosDeLicencia.Contains(c))))
                .ToList();
            // A service is kept unless it requires a license and neither its ID nor any of its
            // companion IDs is licensed. With the empty list, 91201 is dropped and only 91202
            // remains.
            Assert.Equal(new[] { 91202 }, cargados.Select(s => s.IDServicio));

            // A session started with the license read from an empty table has no sections.
            Assert.Empty(PGSesion.IniciarSesion("admin", "admin", PGFContenedorCliente.LeerLicencia(out error, false, false)).InfoSecciones);
        }

        [Fact]
        public void FilaSinFirmar_SeRechazaConSuMensaje()
        {
            // The row carries a serialized license with module 1 but no signature, so reading it
            // must reject it.
            PGLicencia propia = new PGLicencia { MAC = "001122334455" };
            propia.ModulosLicenciados.Add(1);
            using (var bd = new BDDataContext())
            {
                bd.PGT_Licencias.InsertOnSubmit(new PGT_Licencia { Configuracion = propia.Serializar(), MAC = "001122334455" });
                bd.SubmitChanges();
            }
            try
            {
                string error;
                PGLicencia leida = PGFContenedorCliente.LeerLicencia(out error, true, true);

                // Rejection returns the resource message as the error and a license with no
                // modules, even though the stored configuration listed module 1.
                Assert.Equal(Properties.Resources.PGModulo_LaLicenciaActualNoEsValidaLaAplicacionSeCargar_Etc, error);
                Assert.Empty(leida.ModulosLicenciados);
            }
            finally
            {
                using (var bd = new BDDataContext())
                {
                    // Every license row is removed, not only this one, so the next test that
                    // expects no row still finds none.
                    bd.PGT_Licencias.DeleteAllOnSubmit(bd.PGT_Licencias.ToList());
                    bd.SubmitChanges();
                }
            }
        }

        [Fact]
        public void LicenciaPropia_LaSesionYElTextoMuestranSoloSusModulos()
        {
            using (var bd = new BDDataContext())
            {
                // One section, two modules in it and one subsection under module A. Only A is
                // licensed below, so B must be filtered out.
                bd.PGT_Seccions.InsertOnSubmit(new PGT_Seccion { ID = 91200, Nombre = "Sección prueba" });
                bd.PGT_Modulos.InsertAllOnSubmit(new[] { new PGT_Modulo { ID = 91201, Nombre = "Módulo A", IDSeccion = 91200 }, new PGT_Modulo { ID = 91202, Nombre = "Módulo B", IDSeccion = 91200 } });
                bd.PGT_Apartados.InsertOnSubmit(new PGT_Apartado { ID = 91203, Nombre = "Apartado A", IDModulo = 91201 });
                bd.SubmitChanges();
            }
            try
            {
                PGLicencia licencia = new PGLicencia();
                licencia.ModulosLicenciados.Add(91201);

                PGSesion sesion = PGSesion.IniciarSesion("admin", "admin", licencia);

                // Single() fails if the session also shows module B or a second section.
                InfoModulo modulo = sesion.InfoSecciones.Single().Modulos.Single();
                Assert.Equal(91201, modulo.ID);
                Assert.Equal(new[] { 91203 }, modulo.Apartados.Select(a => a.ID));
                // ToString lists licensed modules by name with a leading hyphen, and leaves out
                // unlicensed ones.
                Assert.Contains("-Módulo A", licencia.ToString());
                Assert.DoesNotContain("Módulo B", licencia.ToString());
            }
            finally
            {
                using (var bd = new BDDataContext())
                {
                    // Rows are deleted in reverse order of insertion, children first: subsections,
                    // then the section's modules, then the section.
                    bd.PGT_Apartados.DeleteAllOnSubmit(bd.PGT_Apartados.Where(a => a.ID == 91203).ToList());
                    bd.PGT_Modulos.DeleteAllOnSubmit(bd.PGT_Modulos.Where(m => m.IDSeccion == 91200).ToList());
                    bd.PGT_Seccions.DeleteAllOnSubmit(bd.PGT_Seccions.Where(s => s.ID == 91200).ToList());
                    bd.SubmitChanges();
                }
            }
        }

        [Fact]
        public void NotaDeVoz_SeGuardaLigadaAlDisparoYSeLeeYReproduce()
        {
            // The header fields written below end at offset 44, so the array holds a 44-byte
            // header followed by 1600 zero data bytes, the size written at offset 40.
            byte[] wav = new byte[44 + 1600];
            System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(wav, 0);
            // The RIFF size is the file length minus the 8 bytes of "RIFF" and the size field
            // itself: 1644 - 8 = 1636.
            BitConverter.GetBytes(wav.Length - 8).CopyTo(wav, 4);
            System.Text.Encoding.ASCII.GetBytes("WAVEfmt ").CopyTo(wav, 8);
            new byte[] { 16, 0, 0, 0, 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x40, 0x1F, 0, 0, 1, 0, 8, 0 }.CopyTo(wav, 16);
            System.Text.Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
            BitConverter.GetBytes(1600).CopyTo(wav, 40);
            // The voice note is looked up by its bare name, "notaprueba", in the Temporal
            // directory under the current directory.
            Directory.CreateDirectory("Temporal");
            File.WriteAllBytes("Temporal/notaprueba.wav", wav);

            int idAudio;
            using (var bd = new BDDataContext())
            {
                // The association returns true and queues the audio and link rows. SubmitChanges
                // is needed before the link row can be queried.
                Assert.True(NotaDeVoz.AsociarNotaDeVozADisparo(bd, "notaprueba", 91204));
                bd.SubmitChanges();
                // If earlier runs left links for trigger 91204, the highest ID is the one just
                // inserted.
                idAudio = bd.SBA_Audio_DisparoAvisos.Where(d => d.IDDisparoAviso == 91204).OrderByDescending(d => d.ID).First().IDAudio;
            }
            using (var bd = new BDDataContext())
            {
                // A new context reads the stored audio back from the database, which must match
                // the file byte for byte.
                Assert.Equal(wav, bd.SBA_Audios.Single(a => a.ID == idAudio).Stream.ToArray());
                // Sin dispositivo de sonido Mono no reproduce nada, sin excepción.
                NotaDeVoz.ReproducirNotaDeVoz(bd, idAudio);
            }
            // By the end of association and playback, the temporary WAV file has been removed.
            Assert.False(File.Exists("Temporal/notaprueba.wav"));
        }
    }
}
