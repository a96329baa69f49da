/*
 * Field whose value is a nested object: it can copy another field, start empty, or take a label,
 * property name, help text and a data-source flag, and it writes its value back to the source
 * after the base assignment.
 */
namespace PelveBex
{
    public partial class GestorClase
    {
        public partial class CampoGestorClase : Campo
        {
            public CampoGestorClase(Campo c) : base(c)
            {
            }

            public CampoGestorClase()
            {
            }

            public CampoGestorClase(string rotulo, string propiedad, string textoAyuda, bool enOrigenDatos)
            {
                Etiqueta = rotulo;
                Nombre = propiedad;
                TextoAyuda = textoAyuda;
                EnOrigenDatos = enOrigenDatos;
            }

            /// <summary>
            /// Escribe el objeto anidado (ya actualizado por su gestor) en el origen de datos.
            /// </summary>
            internal override void AsignarValor()
            {
                base.AsignarValor();
                // Without the flag the value stays only in the field.
                if (EnOrigenDatos)
                    _Contenedor.SetPropiedadObjeto(_Nombre, Valor, false);
            }
        }
    }
}
