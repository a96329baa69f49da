/*
 * Tests core building blocks: XML serialization resolved through the global type table, which the
 * TCP reader relies on; key-based object creation in CreadorFactory; ordering and equality of TCP
 * addresses as sorted keys; part-wise version comparison; word wrapping into paragraphs; section
 * encryption in the protected configuration provider; and rejection of unsigned license text. The
 * test types declared here are public so that the assembly scans used by the type table and the
 * factory can find them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PelveBex;
using PelveBex.Clases.Patrones;
using PelveBex.Eventos;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Objeto propio para leer y escribir a través de la tabla de tipos.
    /// </summary>
    public class ObjetoPruebaNucleo : PGObjetoSerializableXML
    {
        /// <summary>
        /// A string, a nested TCP address and a dictionary cover plain, composite and keyed values
        /// in one round trip.
        /// </summary>
        public string Nombre { get; set; }
        public PGDireccionTCP Direccion { get; set; }
        /// <summary>
        /// It starts empty rather than null, so an entry can be added straight away.
        /// </summary>
        public SerializableDictionary<int, DateTime> Fechas { get; set; } = new SerializableDictionary<int, DateTime>();
    }

    /// <summary>
    /// Objeto sin datos: su raíz tampoco puede quedar como &lt;X /&gt;.
    /// </summary>
    public class ObjetoVacioNucleo : PGObjetoSerializableXML { }

    /// <summary>
    /// Clases que CreadorFactory registra por clave.
    /// </summary>
    public class CreadorUnoNucleo : ICreadorFactory { public object GetFactoryKey { get { return "uno"; } } }
    /// <summary>
    /// The keys have different types, string and int, so lookup must work with any object key.
    /// </summary>
    public class CreadorDosNucleo : ICreadorFactory { public object GetFactoryKey { get { return 2; } } }

    public class NucleoTests
    {
        [Fact]
        public void EventoDelFrameworkSeLeePorLaTablaDeTiposSinRegistrarlo()
        {
            PGEvento_IniciarServicio evento = new PGEvento_IniciarServicio { IDServicio = 42, Descripcion = "iniciar" };
            // The framework event type is not added to the table in this test; deserialization
            // still resolves it from the root element name.
            PGEvento leido = (PGEvento)PGObjetoSerializableXML.Deserializar(evento.Serializar());

            PGEvento_IniciarServicio iniciar = Assert.IsType<PGEvento_IniciarServicio>(leido);
            Assert.Equal(42, iniciar.IDServicio);
            // The GUID survives the round trip, so the copy is recognized as the same event.
            Assert.Equal(evento.GUID, iniciar.GUID);
            Assert.Contains(typeof(PGEvento_IniciarServicio), PGObjetoSerializableXML.ListarSubClases(typeof(PGEvento)));
            Assert.Contains(typeof(PGEvento_IniciarServicio), PGObjetoSerializableXML.ListarTodasLasClasesConHijas(new[] { typeof(PGEvento) }));
        }

        [Fact]
        public void CreadorFactory_ConstruyePorClave()
        {
            CreadorFactory fabrica = new CreadorFactory();
            // Initialize fills the key table; without it, CrearObjetoFactory would have nothing to
            // build from.
            fabrica.Initialize();

            Assert.IsType<CreadorUnoNucleo>(fabrica.CrearObjetoFactory("uno"));
            Assert.IsType<CreadorDosNucleo>(fabrica.CrearObjetoFactory(2));
            // An unknown key returns null instead of throwing.
            Assert.Null(fabrica.CrearObjetoFactory("ninguna"));
        }

        [Fact]
        public void ObjetoSerializadoSeLeePorLaTablaDeTipos_ComoLoCortaElLectorTCP()
        {
            // Adds every PGObjetoSerializableXML subclass of this test assembly, keyed by simple
            // type name, as the check below shows.
            PGObjetoSerializableXML.AñadirTablaDeTipos(PGEnsamblado.LeerSubClasesEnsamblado(typeof(NucleoTests).Assembly, typeof(PGObjetoSerializableXML)));
            Assert.True(PGObjetoSerializableXML.ContieneTipo("ObjetoPruebaNucleo"));

            ObjetoPruebaNucleo original = new ObjetoPruebaNucleo { Nombre = "uno", Direccion = new PGDireccionTCP("127.0.0.1", 59999) };
            original.Fechas.Add(7, new DateTime(2024, 2, 29, 10, 30, 0));
            string xml = original.Serializar();

            // Como PGComunicacionesTCP: desde "<?xml" la raíz es "<Nombre>" sin atributos y acaba en "</Nombre>".
            int inicio = xml.IndexOf("<?xml");
            // The root name runs from the first "<" after the declaration to the next ">". For
            // "<?xml …?><ObjetoPruebaNucleo>" that gives "ObjetoPruebaNucleo", and any attribute
            // on the root would end up inside the name.
            int raiz = xml.IndexOf("<", inicio + 1) + 1;
            string nombre = xml.Substring(raiz, xml.IndexOf(">", raiz) - raiz);
            Assert.Equal("ObjetoPruebaNucleo", nombre);
            // The document must end with the closing tag itself, with no trailing whitespace or
            // self-closing form.
            Assert.EndsWith("</ObjetoPruebaNucleo>", xml);

            ObjetoPruebaNucleo leido = Assert.IsType<ObjetoPruebaNucleo>(PGObjetoSerializableXML.Deserializar(xml));
            Assert.Equal("uno", leido.Nombre);
            // The address is compared by value through PGDireccionTCP's equality.
            Assert.Equal(original.Direccion, leido.Direccion);
            Assert.Equal(new DateTime(2024, 2, 29, 10, 30, 0), leido.Fechas[7]);

            // Clone returns a separate instance carrying the same data.
            ObjetoPruebaNucleo copia = Assert.IsType<ObjetoPruebaNucleo>(original.Clone());
            Assert.NotSame(original, copia);
            Assert.Equal("uno", copia.Nombre);

            Assert.EndsWith("</ObjetoVacioNucleo>", new ObjetoVacioNucleo().Serializar());
            // A root name missing from the type table makes deserialization throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => PGObjetoSerializableXML.Deserializar("<?xml version=\"1.0\"?><TipoQueNoExiste></TipoQueNoExiste>"));
        }

        [Fact]
        public void PGDireccionTCP_IgualdadYOrdenComoClaveDeSortedList()
        {
            // Keys are inserted out of order so that the SortedList ordering is what gets tested.
            SortedList<PGDireccionTCP, string> lista = new SortedList<PGDireccionTCP, string>();
            lista.Add(new PGDireccionTCP("127.0.0.2", 80), "b");
            lista.Add(new PGDireccionTCP("127.0.0.1", 9000), "a2");
            lista.Add(new PGDireccionTCP("127.0.0.1", 80), "a1");

            Assert.Equal(new[] { "a1", "a2", "b" }, lista.Values);
            Assert.True(lista.ContainsKey(new PGDireccionTCP("127.0.0.1", 9000)));
            Assert.Throws<ArgumentException>(() => lista.Add(PGDireccionTCP.LocalHost(80), "repetida"));
            Assert.True(new PGDireccionTCP("127.0.0.1", 80) == PGDireccionTCP.DeEndPoint(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 80)));
            Assert.True(new PGDireccionTCP("127.0.0.1", 80) != new PGDireccionTCP("127.0.0.1", 81));
            Assert.Contains(new PGDireccionTCP("127.0.0.2", 80), new List<PGDireccionTCP>(lista.Keys));
            // ToString writes "address:port".
            Assert.Equal("127.0.0.1:80", lista.Keys[0].ToString());
        }

        [Fact]
        public void PGVersionSoftware_SeComparaPorPartes()
        {
            // Parts are compared as numbers: 10 > 9 in the second part decides it, which a string
            // comparison would get wrong.
            Assert.True(PGVersionSoftware.DeCadena("1.10.0.0") > PGVersionSoftware.DeCadena("1.9.9.9"));
            Assert.True(PGVersionSoftware.DeCadena("1.1.2.3") >= PGVersionSoftware.DeCadena("1.1.2.3"));
            // A version with fewer parts ranks below one that adds a further nonzero part.
            Assert.True(PGVersionSoftware.DeCadena("1.1.2") < PGVersionSoftware.DeCadena("1.1.2.1"));
            Assert.Equal("5.2.0.0", PGVersionSoftware.Current.ToString());
        }

        [Fact]
        public void CrearParrafo_CortaEntrePalabrasYLimitaLineas()
        {
            // Width 9: "uno dos" is 7 characters, and adding " tres" would make 12, so the line
            // breaks there. "tres cuatro" would be 11, so each following word gets its own line.
            string parrafo = PGUtilidades.CrearParrafo("uno dos tres cuatro cinco seis", 9);
            Assert.Equal(new[] { "uno dos", "tres", "cuatro", "cinco", "seis" }, parrafo.Split('\n'));

            // Limited to 2 lines, the text is cut after "tres" and "..." is appended to the last
            // line kept.
            string recortado = PGUtilidades.CrearParrafo("uno dos tres cuatro cinco seis", 9, true, 2);
            Assert.Equal(new[] { "uno dos", "tres..." }, recortado.Split('\n'));

            // A word longer than the width is split into chunks of that width: abcd, efgh, ij.
            Assert.Equal(new[] { "abcd", "efgh", "ij" }, PGUtilidades.CrearParrafo("abcdefghij", 4).Split('\n'));
        }

        [Fact]
        public void PGProtectedConfigurationProvider_CifraYDescifraUnaSeccion()
        {
            // CadenaClave is static, so the previous key is saved and restored in finally, leaving
            // other tests with their key whatever the outcome.
            string claveAnterior = PGProtectedConfigurationProvider.CadenaClave;
            try
            {
                PGProtectedConfigurationProvider.CadenaClave = PGProtectedConfigurationProvider.GenerarClaves();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<connectionStrings><add name=\"BD\" connectionString=\"Data Source=127.0.0.1,14330\" /></connectionStrings>");

                PGProtectedConfigurationProvider proveedor = new PGProtectedConfigurationProvider();
                // The encrypted node is an EncryptedData element, and the port from the connection
                // string must not appear in it.
                XmlNode cifrado = proveedor.Encrypt(doc.DocumentElement);
                Assert.Equal("EncryptedData", cifrado.Name);
                Assert.DoesNotContain("14330", cifrado.OuterXml);

                XmlNode descifrado = proveedor.Decrypt(cifrado);
                Assert.Equal(doc.DocumentElement.OuterXml, descifrado.OuterXml);
            }
            finally
            {
                // Restored even when an assertion fails.
                PGProtectedConfigurationProvider.CadenaClave = claveAnterior;
            }
        }

        [Fact]
        public void LeerLicencia_RechazaUnTextoSinFirma()
        {
            // The key is written as an RSA key in XML form. Text without a signature, and text
            // that is not XML, both yield null rather than an exception.
            string clave = "<RSAKeyValue><Modulus>" + Convert.ToBase64String(new byte[128]) + "</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            Assert.Null(PGUtilidades.LeerLicencia(clave, "<PGLicencia><MAC>000000000000</MAC></PGLicencia>"));
            Assert.Null(PGUtilidades.LeerLicencia(clave, "no es xml"));
        }
    }
}
