/*
 * Initialises PGLog through its non-public Inicializar method by reflection, logs one info line
 * and checks that both DatosLog, read as UTF-8, and DatosLogCadena contain it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace PelveBex.Tests
{
    public class PGLogTests
    {
        [Fact]
        public void LogInfo_EscribeEnLogYDatosLogDevuelveLoMasReciente()
        {
            // Como los programas: el directorio actual es el de la aplicación, donde está log4net.xml
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            typeof(PGLog).GetMethod("Inicializar", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { "Pruebas" });
            // The GUID makes the text unique per run, and the non-ASCII letter checks the UTF-8
            // round trip.
            string marca = "marca-" + Guid.NewGuid() + " +1 año";
            PGLog.LogInfo(marca);

            string texto = Encoding.UTF8.GetString(PGLog.DatosLog);

            Assert.Contains(marca, texto);
            Assert.Contains(marca, PGLog.DatosLogCadena);
        }
    }
}
