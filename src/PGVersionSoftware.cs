/*
 * Stores a four-part version and orders versions by comparing Mayor, Menor, Revision and
 * Compilacion in that order. The first part that differs decides. DeCadena builds a version from
 * dotted text, and Current reads the framework assembly's version that way. All comparison
 * operators go through Comparar, so null handling is the same for each of them.
 */
using System;
using System.Linq;

namespace PelveBex
{
    /// <summary>
    /// Versión de la aplicación (Mayor.Menor.Revision.Compilacion), comparable.
    /// </summary>
    [Serializable]
    public class PGVersionSoftware : IComparable<PGVersionSoftware>, IComparable
    {
        #region Propiedades

        public int Mayor { get; set; }
        public int Menor { get; set; }
        public int Revision { get; set; }
        public int Compilacion { get; set; }

        /// <summary>
        /// Versión del ensamblado del framework.
        /// </summary>
        public static PGVersionSoftware Current
        {
            // Parses the assembly version text on every call, so each read returns a new instance.
            get { return DeCadena(typeof(PGVersionSoftware).Assembly.GetName().Version.ToString()); }
        }

        #endregion

        #region Constructores

        public PGVersionSoftware() { }

        public PGVersionSoftware(int mayor, int menor, int revision, int compilacion)
        {
            Mayor = mayor;
            Menor = menor;
            Revision = revision;
            Compilacion = compilacion;
        }

        /// <summary>
        /// Lee una versión "a.b.c.d" (las partes que falten valen 0).
        /// </summary>
        public static PGVersionSoftware DeCadena(string cadena)
        {
            if (cadena == null)
                throw new ArgumentNullException("cadena");
            // Each part must parse as an int. An empty string or an empty part, as in "1..2",
            // throws FormatException. Missing parts default to 0, so "2.1" becomes 2.1.0.0. More
            // than four parts throws.
            int[] partes = cadena.Trim().Split('.').Select(p => int.Parse(p.Trim())).ToArray();
            if (partes.Length == 0 || partes.Length > 4)
                throw new FormatException("Versión incorrecta: " + cadena);
            return new PGVersionSoftware(partes[0], partes.Length > 1 ? partes[1] : 0, partes.Length > 2 ? partes[2] : 0, partes.Length > 3 ? partes[3] : 0);
        }

        #endregion

        #region Comparación

        public int CompareTo(PGVersionSoftware otra)
        {
            // A non-null version always compares greater than null.
            if (ReferenceEquals(otra, null)) return 1;
            int c = Mayor.CompareTo(otra.Mayor);
            if (c == 0) c = Menor.CompareTo(otra.Menor);
            if (c == 0) c = Revision.CompareTo(otra.Revision);
            if (c == 0) c = Compilacion.CompareTo(otra.Compilacion);
            return c;
        }

        /// <summary>
        /// An object that is not a PGVersionSoftware is treated as null, so the result is 1.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as PGVersionSoftware);
        }

        public override bool Equals(object obj)
        {
            PGVersionSoftware otra = obj as PGVersionSoftware;
            return otra != null && CompareTo(otra) == 0;
        }

        public override int GetHashCode()
        {
            // The hash is built from the text form, so equal versions, which have the same four
            // parts, get equal hashes.
            return ToString().GetHashCode();
        }

        private static int Comparar(PGVersionSoftware a, PGVersionSoftware b)
        {
            if (ReferenceEquals(a, null)) return ReferenceEquals(b, null) ? 0 : -1;
            return a.CompareTo(b);
        }

        public static bool operator ==(PGVersionSoftware a, PGVersionSoftware b) { return Comparar(a, b) == 0; }
        public static bool operator !=(PGVersionSoftware a, PGVersionSoftware b) { return Comparar(a, b) != 0; }
        public static bool operator >(PGVersionSoftware a, PGVersionSoftware b) { return Comparar(a, b) > 0; }
        public static bool operator <(PGVersionSoftware a, PGVersionSoftware b) { return Comparar(a, b) < 0; }
        public static bool operator >=(PGVersionSoftware a, PGVersionSoftware b) { return Comparar(a, b) >= 0; }
        public static bool operator <=(PGVersionSoftware a, PGVersionSoftware b) { return Comparar(a, b) <= 0; }

        #endregion

        /// <summary>
        /// Texto "Mayor.Menor.Revision.Compilacion".
        /// </summary>
        public override string ToString()
        {
            return Mayor + "." + Menor + "." + Revision + "." + Compilacion;
        }
    }
}
