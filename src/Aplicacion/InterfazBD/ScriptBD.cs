using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Aplicacion.InterfazBD
{
    /// <summary>
    /// Script T-SQL de esquema que se distribuye dentro de PelveBex.dll. "BD.Esquema.sql" crea la
    /// versión 1 de la base de datos; cada "BD.Actualizacion_N.sql" lleva una base de datos de la
    /// versión N-1 a la N.
    /// </summary>
    public class ScriptBD
    {
        #region Constantes

        private const string RecursoEsquema = "BD.Esquema.sql";
        private static readonly Regex RecursoActualizacion = new Regex(@"^BD\.Actualizacion_(\d+)\.sql$", RegexOptions.IgnoreCase);
        private static readonly Regex SeparadorLotes = new Regex(@"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        #endregion

        #region Propiedades

        /// <summary>Versión de la base de datos que deja el script.</summary>
        public int Version { get; private set; }

        /// <summary>Nombre del recurso.</summary>
        public string Nombre { get; private set; }

        /// <summary>Texto completo del script.</summary>
        public string Texto { get; private set; }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Lotes del script, separados por las líneas "GO", sin las líneas de comentario ni los
        /// lotes vacíos.
        /// </summary>
        public List<string> Lotes()
        {
            return SeparadorLotes.Split(Texto)
                .Select(l => string.Join("\n", l.Split('\n').Where(linea => !linea.Trim().StartsWith("--"))).Trim())
                .Where(l => l.Length > 0)
                .ToList();
        }

        /// <summary>
        /// Scripts incluidos en el ensamblado, ordenados por versión.
        /// </summary>
        public static List<ScriptBD> ScriptsIncluidos()
        {
            Assembly ensamblado = typeof(ScriptBD).Assembly;
            List<ScriptBD> scripts = new List<ScriptBD>();
            foreach (string recurso in ensamblado.GetManifestResourceNames())
            {
                int version;
                if (recurso.Equals(RecursoEsquema, StringComparison.OrdinalIgnoreCase))
                {
                    version = 1;
                }
                else
                {
                    Match m = RecursoActualizacion.Match(recurso);
                    if (!m.Success)
                    {
                        continue;
                    }
                    version = int.Parse(m.Groups[1].Value);
                }

                using (Stream flujo = ensamblado.GetManifestResourceStream(recurso))
                using (StreamReader lector = new StreamReader(flujo, Encoding.UTF8))
                {
                    scripts.Add(new ScriptBD { Version = version, Nombre = recurso, Texto = lector.ReadToEnd() });
                }
            }
            return scripts.OrderBy(s => s.Version).ToList();
        }

        #endregion
    }
}
