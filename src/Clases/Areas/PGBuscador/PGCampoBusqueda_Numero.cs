/*
 * Number criterion. TipoNumero picks whether values are typed as int or double, and
 * ConvertirValorACadenaSQL checks that a value is a finite number before writing its text into
 * SQL, accepting a comma as the decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoBusqueda_Numero : PGCampoBusqueda
    {
        #region Enums

        /// <summary>
        /// Natural and Entero both map to int in TipoValor; only Decimal maps to double. A new
        /// criterion has Tipo Natural, the zero value.
        /// </summary>
        public enum TipoNumero
        {
            Natural = 0,
            Entero = 1,
            Decimal = 2,
        }

        #endregion

        #region Miembros

        private TipoNumero _Tipo;
        public TipoNumero Tipo
        {
            get { return _Tipo; }
            set { _Tipo = value; }
        }
        #endregion

        #region Constructores

        public PGCampoBusqueda_Numero()
        {
        }

        public PGCampoBusqueda_Numero(string campo, string titulo)
            : this(campo, titulo, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_Numero(string campo, string titulo, object valor)
            : this(campo, titulo, valor, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_Numero(string campo, string titulo, object valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador)
            : this(campo, titulo, valor, operador, true)
        {
        }

        /// <summary>
        /// This constructor sets Configurable but leaves Tipo at Natural. The constructor taking
        /// TipoNumero sets Tipo and leaves Configurable at the base default.
        /// </summary>
        public PGCampoBusqueda_Numero(string campo, string titulo, object valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, bool configurable)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Configurable = configurable;
        }

        public PGCampoBusqueda_Numero(string campo, string titulo, object valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador, TipoNumero tipo)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Tipo = tipo;
        }
        #endregion

        #region Propiedades Heredadas


        public override string ConvertirValorACadenaSQL(object valor)
        {
            if (valor == null)
                return "";

            // Commas become dots before parsing, so "3,5" is written as 3.5. But "1,234.5" becomes
            // "1.234.5", fails to parse and throws a FormatException carrying that text.
            string texto = valor.ToString().Replace(",", ".").Trim();
            double numero;
            // Parsing with the invariant culture and NumberStyles.Float accepts a sign, a decimal
            // point and an exponent but no thousands separators. NaN and the infinities parse but
            // are rejected. The returned string is the checked text itself rather than the parsed
            // double, so "0.10" stays "0.10".
            if (!double.TryParse(texto, NumberStyles.Float, CultureInfo.InvariantCulture, out numero)
                || double.IsNaN(numero) || double.IsInfinity(numero))
                throw new FormatException(texto);

            return texto;
        }

        public override Type TipoValor
        {
            get
            {
                if (Tipo == TipoNumero.Decimal)
                    return typeof(double);

                return typeof(int);
            }
        }

        public override List<PGCampoBusqueda.TipoOperadorCampoBusqueda> OperadoresPermitidos
        {
            get
            {
                return new List<PGCampoBusqueda.TipoOperadorCampoBusqueda>()
                {
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Distinto,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Mayor,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.MayorIgual,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Menor,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.MenorIgual
                };
            }
        }

        public override PGCampoBusqueda.TipoOperadorCampoBusqueda OperadorPorDefecto
        {
            get { return PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual; }
        }

        #endregion

    }
}
