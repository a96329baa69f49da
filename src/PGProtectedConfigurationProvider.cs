/*
 * Encrypts and decrypts configuration sections with DES as a ProtectedConfigurationProvider. The
 * key and IV sit in the static CadenaClave as two Base64 strings joined by '¡', the format
 * GenerarClaves produces. It must be set before any Encrypt, Decrypt or text call, or LeerClave
 * throws. Encrypt encrypts a node's XML as UTF-16 bytes and wraps the Base64 result in an
 * EncryptedData element. Decrypt reverses this from the element's inner text.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Xml;

namespace PelveBex
{
    [PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class PGProtectedConfigurationProvider : ProtectedConfigurationProvider
    {
        /// <summary>
        /// One process-wide key string shared by every instance. It stays null until a caller
        /// assigns it.
        /// </summary>
        public static string CadenaClave = null;
        /// <summary>
        /// DES key and IV are 8 bytes each, so each part is a 12-character Base64 string. '¡' never
        /// occurs in Base64, so LeerClave's Split separates the parts exactly.
        /// </summary>
        public static string GenerarClaves()
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                des.GenerateKey();
                des.GenerateIV();
                string IVArray = Convert.ToBase64String(des.IV);
                string ClaveArray = Convert.ToBase64String(des.Key);
                return ClaveArray + "¡" + IVArray;
            }
        }
        public override XmlNode Decrypt(XmlNode encryptedNode)
        {
            string textoDecodificado = DesencriptarTexto(encryptedNode.InnerText);
            // Keeps the decrypted section's whitespace exactly as it was encrypted.
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(textoDecodificado);
            return doc.DocumentElement;
        }
        public override XmlNode Encrypt(XmlNode node)
        {
            string textoCodificado = EncriptarTexto(node.OuterXml);
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml("<EncryptedData>" + textoCodificado + "</EncryptedData>");
            return doc.DocumentElement;
        }
        /// <summary>
        /// Throws when no key string is set. A string without '¡' fails at texto[1] with
        /// IndexOutOfRangeException, and a decoded key of the wrong length is rejected by the Key
        /// setter.
        /// </summary>
        private static void LeerClave(DESCryptoServiceProvider des)
        {
            if (CadenaClave == null)
                throw new Exception("No se ha establecido la clave antes de leer la configuración");
            string[] texto = CadenaClave.Split('¡');
            des.Key = Convert.FromBase64String(texto[0]);
            des.IV = Convert.FromBase64String(texto[1]);
        }
        public static string DesencriptarTexto(string texto)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            LeerClave(des);
            byte[] arrEncriptado = Convert.FromBase64String(texto);
            ICryptoTransform make = des.CreateDecryptor();
            MemoryStream strLector = new MemoryStream();
            using (CryptoStream strEscritor = new CryptoStream(strLector, make, CryptoStreamMode.Write))
            {
                strEscritor.Write(arrEncriptado, 0, arrEncriptado.Length);
                // FlushFinalBlock must come before ToArray; otherwise the final block and its
                // padding are missing from the output.
                strEscritor.FlushFinalBlock();
                byte[] resDesencriptado = strLector.ToArray();
                strEscritor.Close();
                // Must use the same Encoding.Unicode as EncriptarTexto, or the text comes back
                // garbled.
                return Encoding.Unicode.GetString(resDesencriptado);
            }
        }
        public static string EncriptarTexto(string texto)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // UTF-16 gives two bytes per character; for example "<a/>" is 8 bytes, which PKCS7
            // padding extends to 16 bytes of ciphertext.
            byte[] arrDesencriptado = Encoding.Unicode.GetBytes(texto);
            LeerClave(des);
            ICryptoTransform make = des.CreateEncryptor();
            MemoryStream strLector = new MemoryStream();
            using (CryptoStream strEscritor = new CryptoStream(strLector, make, CryptoStreamMode.Write))
            {
                strEscritor.Write(arrDesencriptado, 0, arrDesencriptado.Length);
                strEscritor.FlushFinalBlock();
                byte[] resDesencriptado = strLector.ToArray();
                strEscritor.Close();
                return Convert.ToBase64String(resDesencriptado);
            }
        }
    }

}
