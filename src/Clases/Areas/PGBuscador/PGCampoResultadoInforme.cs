/*
 * Holds one result column of a report configuration: the field name, whether it is shown or
 * restricted, its position and length, its display format and footer action, and whether it is a
 * custom field. Every member is a read/write property over a private field, with no validation or
 * logic.
 */
using System;
using System.Data.Linq.Mapping;
using BD;
using System.Xml.Serialization;

namespace PelveBex.Clases.Areas.PGBuscador
{
    [Serializable]
    public class PGCampoResultadoInforme
    {
        string _Campo;
        bool _Mostrar;

        bool _Restringido;
        int _Posicion;
        /// <summary>
        /// Format and footer action both start as Nada; the other fields keep their type defaults
        /// (null, false, 0) until set.
        /// </summary>
        PGCampoResultado.FormatoResultado _Formato = PGCampoResultado.FormatoResultado.Nada;
        int _Longitud;

        PGCampoResultado.AccionFooter _Accion = PGCampoResultado.AccionFooter.Nada;
        bool _Personalizado;

        #region Variables
        public int Posicion
        {
            get { return _Posicion; }
            set { _Posicion = value; }
        }
        public bool Restringido
        {
            get { return _Restringido; }
            set { _Restringido = value; }
        }
        public string Campo
        {
            get { return _Campo; }
            set { _Campo = value; }
        }
        public bool Mostrar
        {
            get { return _Mostrar; }
            set { _Mostrar = value; }
        }
        public int Longitud
        {
            get { return _Longitud; }
            set { _Longitud = value; }
        }
        public bool Personalizado
        {
            get { return _Personalizado; }
            set { _Personalizado = value; }
        }
        public PGCampoResultado.FormatoResultado Formato
        {
            get { return _Formato; }
            set { _Formato = value; }
        }
        public PGCampoResultado.AccionFooter Accion
        {
            get { return _Accion; }
            set { _Accion = value; }
        }
        #endregion
    
    }
}
