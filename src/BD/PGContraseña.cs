using System;
using System.Security.Cryptography;
using System.Text;

namespace BD
{
    /// <summary>
    /// Cifrado de las contraseñas de los usuarios. Es de un solo sentido y siempre da el mismo
    /// resultado para la misma contraseña, porque el inicio de sesión compara en la consulta la
    /// columna PGT_Usuario.Password con el resultado de Encriptar.
    /// </summary>
    public static class PGContraseña
    {
        #region Constantes

        /// <summary>
        /// Sal común (no secreta) que separa estos resúmenes de los de otras aplicaciones.
        /// </summary>
        private static readonly byte[] Sal = Encoding.UTF8.GetBytes("PelveBex.PGT_Usuario.Password");

        /// <summary>
        /// Iteraciones de PBKDF2: encarecen los ataques de diccionario.
        /// </summary>
        private const int Iteraciones = 10000;

        /// <summary>
        /// Longitud en bytes del resumen.
        /// </summary>
        private const int LongitudResumen = 32;

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Devuelve la forma guardada de una contraseña (PBKDF2 en Base64, 44 caracteres).
        /// Una contraseña null se trata como vacía.
        /// </summary>
        /// <param name="contraseña">Contraseña en claro.</param>
        public static string Encriptar(string contraseña)
        {
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(contraseña ?? ""), Sal, Iteraciones))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(LongitudResumen));
            }
        }

        #endregion
    }
}
