/*
 * Yes/no criterion. ConvertirValorACadenaSQL writes the SQL fragment for a boolean-like value,
 * choosing it from the current Operador as well as from the value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGConfigInforme;


namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoBusqueda_SiNo : PGCampoBusqueda
    {
        #region Constructores

        public PGCampoBusqueda_SiNo()
        {
        }

        public PGCampoBusqueda_SiNo(string campo, string titulo)
            : this(campo, titulo, null, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_SiNo(string campo, string titulo, bool? valor)
            : this(campo, titulo, valor, PGCampoBusqueda.TipoOperadorCampoBusqueda.PorDefecto, true)
        {
        }

        public PGCampoBusqueda_SiNo(string campo, string titulo, bool? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador)
            : this(campo, titulo, valor, operador, true)
        {
        }

        public PGCampoBusqueda_SiNo(string campo, string titulo, bool? valor, PGCampoBusqueda.TipoOperadorCampoBusqueda operador,bool configurable)
            : base()
        {
            this.Titulo = titulo;
            this.Valor = valor;
            this.Campo = campo;
            this.Operador = operador;
            this.Configurable = configurable;
        }
        #endregion

        #region Propiedades Heredadas
        
        /// <summary>
        /// Reads true from a bool true, an int 1, or the text "1" or "true" in any case. Anything
        /// else, such as 2 or "yes", counts as false. Callers pass a non-null value because
        /// ToString is called on it.
        /// </summary>
        private bool EsVerdadero(object o)
        {
            if (o is bool)
                return (bool)o;
            if (o is int)
                return ((int)o == 1);
            return o.ToString() == "1" || o.ToString().ToLower() == "true";
        }

        public override string ConvertirValorACadenaSQL(object valor)
        {
            if (valor == null)
                return "";

            // With Igual, a true value gives "1" and a false one gives "0". Distinto gives the
            // opposite digit, so Distinto with false yields "1". Es_Null and Es_NoNull return IS
            // NULL or IS NOT NULL text, flipped when the value is false. Any other operator gives
            // an empty string.
            if (Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual)
            {
                if (EsVerdadero(valor))
                    return "1";
                return "0";
            }
            else if (Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Distinto)
            {
                if (!EsVerdadero(valor))
                    return "1";
                return "0";
            }
            else if (Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Es_Null)
            {
                if (EsVerdadero(valor))
                    return " IS NULL ";
                return "IS NOT NULL";
            }
            else if (Operador == PGCampoBusqueda.TipoOperadorCampoBusqueda.Es_NoNull)
            {
                if (EsVerdadero(valor))
                    return " IS NOT NULL ";
                return "IS NULL";
            }

            return "";
        }

        public override Type TipoValor
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// A new list on each read, offering equality and the two null tests.
        /// </summary>
        public override List<PGCampoBusqueda.TipoOperadorCampoBusqueda> OperadoresPermitidos
        {
            get
            {
                return new List<PGCampoBusqueda.TipoOperadorCampoBusqueda>()
                {
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Igual,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Distinto,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Es_Null,
                    PGCampoBusqueda.TipoOperadorCampoBusqueda.Es_NoNull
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
