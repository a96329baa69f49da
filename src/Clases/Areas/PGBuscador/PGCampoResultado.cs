/*
 * Describes one column of a search result: the field it reads, its title, whether it is shown,
 * Longitud, a display format and a footer action, plus the FillEnDGV and Personalizado flags.
 */
using System;
using System.Windows.Forms;
using PelveBex.Clases.Areas.PGConfigInforme;


namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoResultado 
    {
        #region Miembros

        private string _Campo = "";
        public string Campo
        {
            get { return _Campo; }
            set { _Campo = value; }
        }

        private string _Titulo = "";
        public string Titulo
        {
            get { return _Titulo; }
            set { _Titulo = value; }
        }

        /// <summary>
        /// Columns are shown unless Mostrar is set to false.
        /// </summary>
        private bool _Mostrar = true;
        public bool Mostrar
        {
            get { return _Mostrar; }
            set { _Mostrar = value; }
        }

        private int _Longitud;
        public int Longitud
        {
            get { return _Longitud; }
            set { _Longitud = value; }
        }

        public bool FillEnDGV
        {
            get;
            set;
        }

        private bool _Personalizado;
        public bool Personalizado
        {
            get { return _Personalizado; }
            set { _Personalizado = value; }
        }

        /// <summary>
        /// Nada is -1 in both enums and is the default for new instances, so the value 0 matches no
        /// member.
        /// </summary>
        public enum FormatoResultado
        {
            Nada = -1,
            Fecha = 1,
            FechaYHora = 2,
            HoraYMinutos = 3,
            MinutosYSegundos = 4,
            Dinero = 5,
        }

        private FormatoResultado _Formato = FormatoResultado.Nada;
        public FormatoResultado Formato
        {
            get { return _Formato; }
            set { _Formato = value; }
        }


        public enum AccionFooter
        {
            Nada = -1,
            Sumar = 1,
            SumarHorasMinutos = 2,
            Contar = 3

        }

        private AccionFooter _Accion = AccionFooter.Nada;
        public AccionFooter Accion
        {
            get { return _Accion; }
            set { _Accion = value; }
        }

        #endregion

        #region Constructores

        public PGCampoResultado()
        {
        }

        /// <summary>
        /// Only the five-argument constructor sets Formato and Accion; the others leave both at
        /// Nada. Longitud, FillEnDGV and Personalizado are set only through their properties.
        /// </summary>
        public PGCampoResultado(string campo, string titulo, bool mostrar)
        {
            _Campo = campo;
            _Titulo = titulo;
            _Mostrar = mostrar;
        }

        public PGCampoResultado(string campo, string titulo)
            : this(campo, titulo, true)
        {
        }


        public PGCampoResultado(string campo, string titulo, bool mostrar, FormatoResultado formato, AccionFooter accion)
        {
            _Campo = campo;
            _Titulo = titulo;
            _Mostrar = mostrar;
            _Formato = formato;
            _Accion = accion;
        }

        #endregion


        #region Sobreescritos

        /// <summary>
        /// Lists and combo boxes that show this object display its title through ToString.
        /// </summary>
        public override string ToString()
        {
            return _Titulo;
        }


        #endregion
    }
}
