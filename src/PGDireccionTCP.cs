using System;
using System.Net;

namespace PelveBex
{
    /// <summary>
    /// Dirección TCP (IP o nombre de máquina y puerto). Se compara por valor y se ordena, pues
    /// sirve de clave en listas ordenadas; se guarda como XML en eventos y configuraciones.
    /// </summary>
    [Serializable]
    public class PGDireccionTCP : IComparable<PGDireccionTCP>, IComparable, IEquatable<PGDireccionTCP>
    {
        #region Propiedades

        /// <summary>
        /// IP o nombre de la máquina.
        /// </summary>
        public string IP { get; set; } = "";

        /// <summary>
        /// Puerto TCP.
        /// </summary>
        public int Puerto { get; set; }

        #endregion

        #region Constructores

        public PGDireccionTCP() { }

        public PGDireccionTCP(string ip, int puerto)
        {
            IP = ip ?? "";
            Puerto = puerto;
        }

        public PGDireccionTCP(IPEndPoint punto)
        {
            if (punto != null)
            {
                IP = punto.Address.ToString();
                Puerto = punto.Port;
            }
        }

        /// <summary>
        /// Dirección de la propia máquina (127.0.0.1) en el puerto dado.
        /// </summary>
        public static PGDireccionTCP LocalHost(int puerto)
        {
            return new PGDireccionTCP(IPAddress.Loopback.ToString(), puerto);
        }

        /// <summary>
        /// Dirección de un punto final IP.
        /// </summary>
        public static PGDireccionTCP DeEndPoint(IPEndPoint punto)
        {
            return new PGDireccionTCP(punto);
        }

        #endregion

        #region Comparación

        public int CompareTo(PGDireccionTCP otra)
        {
            if (ReferenceEquals(otra, null))
                return 1;
            int c = string.Compare(IP, otra.IP, StringComparison.OrdinalIgnoreCase);
            return c != 0 ? c : Puerto.CompareTo(otra.Puerto);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as PGDireccionTCP);
        }

        public bool Equals(PGDireccionTCP otra)
        {
            return !ReferenceEquals(otra, null) && CompareTo(otra) == 0;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PGDireccionTCP);
        }

        public override int GetHashCode()
        {
            return (IP ?? "").ToUpperInvariant().GetHashCode() ^ Puerto;
        }

        public static bool operator ==(PGDireccionTCP a, PGDireccionTCP b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static bool operator !=(PGDireccionTCP a, PGDireccionTCP b)
        {
            return !(a == b);
        }

        #endregion

        /// <summary>
        /// Texto "IP:Puerto".
        /// </summary>
        public override string ToString()
        {
            return IP + ":" + Puerto;
        }
    }
}
