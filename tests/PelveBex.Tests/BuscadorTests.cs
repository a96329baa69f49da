/*
 * Tests for the search configuration. A small subclass of the SQL search exposes the WHERE text it
 * builds. Most checks compare that text with an expected string; others run the query against the
 * SQL test server from the class fixture. The remaining tests filter and sort an in-memory
 * DataTable through the same criteria types, and export that table to CSV. The first test swaps
 * the thread culture and restores it in a finally block, so the expected literals cannot depend on
 * the machine's culture.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using PelveBex.Clases;
using PelveBex.Clases.Areas.PGBuscador;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Reglas del buscador: condición SQL de cada tipo de criterio, búsqueda global, filtrado de un
    /// DataTable y exportación CSV. Las condiciones consultan la configuración del núcleo en la BD,
    /// de ahí el servidor SQL de prueba.
    /// </summary>
    public class BuscadorTests : IClassFixture<ServidorSQLPrueba>
    {
        /// <summary>Buscador SQL que deja ver la condición WHERE que construye.</summary>
        private class BuscadorPrueba : PGConfigBuscadorSQL
        {
            public BuscadorPrueba() : base("PAC_Persona")
            {
                CamposResultado.Add(new PGCampoResultado("ID", "ID"));
                // Per-field search is switched on so that the criteria each test adds to
                // CamposBusqueda take part in the condition.
                BusquedaPorCamposActiva = true;
            }

            /// <summary>
            /// Read-only access to the protected SQLCondicion, so tests can compare its exact text.
            /// </summary>
            public string Condicion => SQLCondicion;
        }

        /// <summary>
        /// A new configuration is built on every call, so criteria from earlier assertions never
        /// pile up. The value is set on the criterion before the criterion is added, and the
        /// condition is read afterwards.
        /// </summary>
        private static string Condicion(PGCampoBusqueda campo, object valor)
        {
            var cfg = new BuscadorPrueba();
            campo.Valor = valor;
            cfg.CamposBusqueda.Add(campo);
            return cfg.Condicion;
        }

        /// <summary>
        /// A one-row lookup for the ComboBox criterion, with value column ID and display column
        /// Nombre. The expected condition compares the stored value 2, not the name.
        /// </summary>
        private static DataTable Ciudades()
        {
            var t = new DataTable("Ciudades");
            t.Columns.Add("ID", typeof(int));
            t.Columns.Add("Nombre", typeof(string));
            t.Rows.Add(2, "Sevilla");
            return t;
        }

        [Fact]
        public void CondicionSQL_DeCadaTipoDeCriterio()
        {
            // Saved here so the finally block can put it back even when an assertion fails.
            CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
            // Una cultura con otro calendario y otros separadores no cambia los literales de fecha
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                // The semicolon in "ana; luis" yields two LIKE terms joined by OR, each wrapped in
                // % on both sides.
                Assert.Equal("((([NombreCompleto] LIKE '%ana%' OR [NombreCompleto] LIKE '%luis%')))",
                    Condicion(new PGCampoBusqueda_Cadena("NombreCompleto", "Nombre"), "ana; luis"));
                Assert.Equal("((([Edad] > 40)))",
                    Condicion(new PGCampoBusqueda_Numero("Edad", "Edad", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Mayor), 40));
                Assert.Equal("((([Activo] = 0)))", Condicion(new PGCampoBusqueda_SiNo("Activo", "Activo"), false));
                Assert.Equal("((([IDCiudad] = 2)))",
                    Condicion(new PGCampoBusqueda_ComboBox("IDCiudad", "Ciudad", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual, Ciudades(), "ID", "Nombre"), 2));
                // Mes_Año reduces both sides to month plus 12 times year. March 2024 gives 3 + 12
                // * 2024 = 24291, so any day of that month matches.
                Assert.Equal("(((DATEPART(month,[Alta])+12*DATEPART(year,[Alta]) = DATEPART(month,'2024-03-01T00:00:00.000')+12*DATEPART(year,'2024-03-01T00:00:00.000'))))",
                    Condicion(new PGCampoBusqueda_Fecha("Alta", "Mes", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual, PGFormatoFecha.Mes_Año), new DateTime(2024, 3, 1)));
                // Hora compares only the time of day, with style 114 on both sides. The 1900-01-01
                // date only carries the 12:00 time.
                Assert.Equal("(((CONVERT(nchar(10), [Alta], 114) < CONVERT(nchar(10), CONVERT(datetime, '1900-01-01T12:00:00.000'), 114))))",
                    Condicion(new PGCampoBusqueda_Fecha("Alta", "Hora", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Menor, PGFormatoFecha.Hora), new DateTime(1900, 1, 1, 12, 0, 0)));
                // With a single column the range is closed at both ends, using >= and <=.
                Assert.Equal("((([Alta] >= '2024-01-01T00:00:00.000' AND [Alta] <= '2024-03-20T00:00:00.000')))",
                    Condicion(new PGCampoBusqueda_RangoFecha("Alta", "Alta", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, PGFormatoFecha.Fecha),
                        new PGRangoFecha(new DateTime(2024, 1, 1), new DateTime(2024, 3, 20))));
                // Con columnas de inicio y fin el rango también incluye sus dos extremos: sale lo que empieza el último día
                Assert.Equal("((( NOT ([Inicio] > '2024-03-20T00:00:00.000' OR [Fin] < '2024-01-01T00:00:00.000'))))",
                    Condicion(new PGCampoBusqueda_RangoFecha("Inicio", "Periodo", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, PGFormatoFecha.Fecha) { CampoFechaFin = "Fin" },
                        new PGRangoFecha(new DateTime(2024, 1, 1), new DateTime(2024, 3, 20))));
                // Las variables de la consulta (@RANGO_INI/_FIN, @FECHAINI) se escriben igual: la fila sale solo si los literales son ISO
                var cfg = new BuscadorPrueba { VistaSQL = "SELECT 1 AS ID WHERE @RANGO_INI = '2024-01-01T00:00:00.000' AND @RANGO_FIN = '2024-03-20T00:00:00.000' AND @FECHAINI = '2024-03-20T00:00:00.000'" };
                // The @-prefixed names fill the query's own variables (_INI and _FIN for the
                // range) instead of adding a WHERE term. The row comes back only if every variable
                // receives the ISO literal.
                cfg.CamposBusqueda.Add(new PGCampoBusqueda_RangoFecha("@RANGO", "Rango", new PGRangoFecha(new DateTime(2024, 1, 1), new DateTime(2024, 3, 20))));
                cfg.CamposBusqueda.Add(new PGCampoBusqueda_Fecha("@FECHAINI", "Desde", new DateTime(2024, 3, 20)));
                Assert.Equal(1, cfg.Buscar().Rows.Count);
                // Día y mes: el 1 de marzo de un año no bisiesto sale buscando el 1 de marzo de 2024
                var diaMes = new BuscadorPrueba { VistaSQL = "SELECT 1 AS ID, '2023-03-01T00:00:00.000' AS Alta" };
                // Dia_Mes ignores the year, so the stored 2023-03-01 matches a search for 1 March
                // 2024.
                diaMes.CamposBusqueda.Add(new PGCampoBusqueda_Fecha("Alta", "Día", new DateTime(2024, 3, 1), PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual, PGFormatoFecha.Dia_Mes));
                Assert.Equal(1, diaMes.Buscar().Rows.Count);
                // Un día con columnas de inicio y fin: lo que empieza a las 0:00 del día siguiente no sale
                var dia = new BuscadorPrueba { VistaSQL = "SELECT 1 AS ID, '2024-03-20T10:00:00.000' AS Inicio, NULL AS Fin UNION ALL SELECT 2, '2024-03-21T00:00:00.000', NULL" };
                // Row 2 starts exactly at midnight of the next day and is left out. With Fin null,
                // only row 1 is expected.
                dia.CamposBusqueda.Add(new PGCampoBusqueda_Fecha("Inicio", "Día", new DateTime(2024, 3, 20)) { CampoFechaFin = "Fin" });
                Assert.Equal(new[] { 1 }, dia.Buscar().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ID"])));
            }
            finally
            {
                // Restores the culture so later tests on this thread keep the original one.
                Thread.CurrentThread.CurrentCulture = cultura;
            }
        }

        [Fact]
        public void BusquedaGlobal_EspaciosSonY_PuntoYComaEsO_ComillasSonExactas()
        {
            var cfg = new BuscadorPrueba();
            cfg.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NombreCompleto", "Nombre"));

            // La última palabra de una sola letra cuenta
            cfg.ValorBusquedaGlobal = "pedro j";
            // In global search, spaces join words with AND and a one-letter word still counts. The
            // column name appears without brackets here, unlike in the per-field conditions.
            Assert.Equal("((((NombreCompleto LIKE '%pedro%') AND (NombreCompleto LIKE '%j%'))))", cfg.Condicion);

            cfg.ValorBusquedaGlobal = "ana;\"Luis Pérez\"";
            // Text in double quotes becomes an exact equality, and the semicolon joins the
            // alternatives with OR.
            Assert.Equal("((((NombreCompleto LIKE '%ana%')) OR ((NombreCompleto = 'Luis Pérez'))))", cfg.Condicion);
        }

        /// <summary>
        /// Four people whose names, ages and flags let each criterion in BuscadorTabla exclude
        /// different rows.
        /// </summary>
        private static DataTable Personas()
        {
            var t = new DataTable("Personas");
            t.Columns.Add("ID", typeof(int));
            t.Columns.Add("NombreCompleto", typeof(string));
            t.Columns.Add("Edad", typeof(int));
            t.Columns.Add("Activo", typeof(bool));
            t.Rows.Add(1, "Ana García", 34, true);
            t.Rows.Add(2, "Luis Pérez", 51, false);
            t.Rows.Add(3, "Pedro J Soto", 45, true);
            t.Rows.Add(4, "Pedro Vidal", 39, false);
            return t;
        }

        /// <summary>
        /// Criteria sit at indexes 0 (name), 1 (age greater than) and 2 (active), which the tests
        /// address by position. ID is a result column added with false as its third argument.
        /// </summary>
        private static PGConfigBuscadorDataTable BuscadorTabla(DataTable tabla)
        {
            var cfg = new PGConfigBuscadorDataTable(tabla) { BusquedaPorCamposActiva = true };
            cfg.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            cfg.CamposResultado.Add(new PGCampoResultado("NombreCompleto", "Nombre"));
            cfg.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NombreCompleto", "Nombre"));
            cfg.CamposBusqueda.Add(new PGCampoBusqueda_Numero("Edad", "Edad", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.Mayor));
            cfg.CamposBusqueda.Add(new PGCampoBusqueda_SiNo("Activo", "Activo"));
            return cfg;
        }

        [Fact]
        public void BusquedaDataTable_FiltraOrdenaYSePuedeRepetir()
        {
            PGConfigBuscadorDataTable cfg = BuscadorTabla(Personas());

            // Only "Pedro J Soto" holds both "pedro" and "j".
            cfg.ValorBusquedaGlobal = "pedro j";
            Assert.Equal(new[] { "Pedro J Soto" }, cfg.Buscar().Rows.Cast<DataRow>().Select(r => (string)r["NombreCompleto"]));

            cfg.ValorBusquedaGlobal = "";
            // Age over 40 alone keeps Luis (51) and Pedro J (45). Requiring active leaves only
            // Pedro J.
            cfg.CamposBusqueda[1].Valor = 40;
            cfg.CamposBusqueda[2].Valor = true;
            cfg.OrdenarAscendente = false;
            DataTable resultado = cfg.Buscar();
            Assert.Equal(new[] { "Pedro J Soto" }, resultado.Rows.Cast<DataRow>().Select(r => (string)r["NombreCompleto"]));
            // The result holds only the two result columns, not Edad or Activo.
            Assert.Equal(new[] { "ID", "NombreCompleto" }, resultado.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

            // A null value drops that criterion, so all four rows return from the same reused
            // configuration, in descending order.
            cfg.CamposBusqueda[1].Valor = null;
            cfg.CamposBusqueda[2].Valor = null;
            Assert.Equal(new[] { "Pedro Vidal", "Pedro J Soto", "Luis Pérez", "Ana García" },
                cfg.Buscar().Rows.Cast<DataRow>().Select(r => (string)r["NombreCompleto"]));
        }

        [Fact]
        public void GenerarInformeCSV_NoTocaLaTablaDeLaRejilla()
        {
            DataTable tabla = Personas();
            // This name holds both the CSV separator and double quotes, to exercise escaping.
            tabla.Rows.Add(5, "Soto; \"Pedro\"", 30, true);
            PGConfigBuscadorDataTable cfg = BuscadorTabla(tabla);

            string csv;
            using (Stream s = PGInformeGenerador.GenerarInformeCSV(tabla, cfg))
                csv = new StreamReader(s).ReadToEnd();

            // The header begins with NombreCompleto, so the ID column does not appear in the CSV.
            Assert.StartsWith("NombreCompleto;Edad;Activo", csv);
            // Un valor con el separador va entre comillas, y sus comillas dobladas
            Assert.Contains("\"Soto; \"\"Pedro\"\"\";30;", csv);
            // The exported table still has all four of its columns afterwards.
            Assert.Equal(new[] { "ID", "NombreCompleto", "Edad", "Activo" }, tabla.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }
    }
}
