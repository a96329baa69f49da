/*
 * Turns the value of a text search field into quoted SQL literals and limits the field to text
 * operators, with Contiene as the default. The literals come back joined by ';'. The base class
 * CondicionSQL splits them again and strips the quotes when the operator's EliminarComillas is
 * set. It then builds one condition per literal and passes them all to
 * PGConfigBuscador.CrearOrDeCondiciones.
 */
using System;
using System.Collections.Generic;

namespace PelveBex.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Campo de búsqueda para representar un campo de la Base de datos de tipo cadena (VarChar Char nText, etc) en el buscador
    /// </summary>
    [Serializable]
    public class PGCampoBusqueda_Cadena : PGCampoBusqueda
    {
        public PGCampoBusqueda_Cadena()
        {
        }

        public PGCampoBusqueda_Cadena(string campo, string titulo) : this(campo, titulo, "", PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_Cadena(string campo, string titulo, string valor) : this(campo, titulo, valor, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_Cadena(string campo, string titulo, string valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador) : this(campo, titulo, valor, operador, true)
        {
        }

        /// <summary>
        /// Operador goes through the base setter, which throws ArgumentException for any operator
        /// outside OperadoresPermitidos; PorDefecto skips that check and resolves to Contiene.
        /// </summary>
        public PGCampoBusqueda_Cadena(string campo, string titulo, string valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, bool configurable)
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Configurable = configurable;
        }

        public override string ConvertirValorACadenaSQL(object valor)
        {
            if (valor == null || (String)valor == "")
            {
                return "";
            }
            string condicion = valor.ToString();
            // Each ';' piece becomes its own trimmed literal with inner single quotes doubled,
            // e.g. "ab; o'k" gives 'ab';'o''k'.
            String[] achar = condicion.Trim().Split(new char[] { ';' });
            String condicionA = "";
            foreach (String s in achar)
            {
                if (condicionA != "")
                {
                    condicionA += ";";
                }
                condicionA += "'" + s.Trim().Replace("'", "''") + "'";
            }
            return condicionA;
        }

        public override Type TipoValor
        {
            get { return typeof(String); }
        }

        public override List<TipoOperadorCampoBusqueda> OperadoresPermitidos
        {
            get
            {
                // Only these four pass the Operador setter; a comparison such as Menor or Mayor
                // throws ArgumentException for a text field.
                return new List<TipoOperadorCampoBusqueda>() { TipoOperadorCampoBusqueda.Contiene, TipoOperadorCampoBusqueda.Igual, TipoOperadorCampoBusqueda.ComienzaPor, TipoOperadorCampoBusqueda.AcabaPor };
            }
        }

        public override TipoOperadorCampoBusqueda OperadorPorDefecto
        {
            get { return TipoOperadorCampoBusqueda.Contiene; }
        }
    }
}
