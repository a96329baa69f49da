/*
 * Adds numeric range checks to the text field's validation for CampoNumero. The base CampoTexto
 * validation runs first, and a cancellation there ends the check. Otherwise the value is parsed as
 * double or int depending on PermitirDecimales and compared with Minimo and then Maximo. A value
 * equal to ValorFueraRango passes both limits, and text that does not parse cancels with a format
 * message.
 */
using ComponentFactory.Krypton.Toolkit;
using PelveBex.Properties;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PelveBex
{
    public partial class GestorClase
    {
        public partial class CampoNumero : CampoTexto
        {
            internal override void Validar(object sender, System.ComponentModel.CancelEventArgs e)
            {
                base.Validar(sender, e);
                // Range checks only run on a value the base validation accepted.
                if (e.Cancel)
                {
                    return;
                }
                Error = "";
                // Required fields are checked even when empty; a null Valor then throws on
                // ToString inside the try, and the catch reports it as a format error. With Minimo
                // 1, Maximo 10 and ValorFueraRango 0, text 0 passes, -1 fails the minimum and 11
                // fails the maximum.
                if (Minimo != null && (Obligatorio || Valor != null)) // el minimo y maximo siempre están rellenos o nulos a la vez
                {
                    if (PermitirDecimales)
                    {
                        try
                        {
                            // double.Parse uses the current culture, so the decimal separator must
                            // match it.
                            double val = double.Parse(Valor.ToString());
                            if (val < Minimo && ValorFueraRango != val)
                            {
                                e.Cancel = true;
                                Error = string.Format(Resources.GestorClase_ValorMinimoSuperado, Etiqueta, Minimo);
                                return;
                            }
                        }
                        catch
                        {
                            e.Cancel = true;
                            Error = string.Format(Resources.GestorClase_FormatoCampoIncorrecto, Etiqueta);
                            return;
                        }
                    }//PermitirDecimales = true
                    else
                    {
                        try
                        {
                            // Without decimals, text such as 3.5 fails int.Parse and is reported
                            // as a format error rather than as out of range.
                            int val = int.Parse(Valor.ToString());
                            if ((double)val < Minimo && ValorFueraRango != val)
                            {
                                e.Cancel = true;
                                Error = string.Format(Resources.GestorClase_ValorMinimoSuperado, Etiqueta, Minimo);
                                return;
                            }
                        }
                        catch
                        {
                            e.Cancel = true;
                            Error = string.Format(Resources.GestorClase_FormatoCampoIncorrecto, Etiqueta);
                            return;
                        }
                    }
                }//end if minimo

                // This runs only if the minimum check passed, since every failure above returns.
                if (Maximo != null && (Obligatorio || Valor != null))
                {
                    if (PermitirDecimales)
                    {
                        try
                        {
                            double val = double.Parse(Valor.ToString());
                            if (val > Maximo && ValorFueraRango != val)
                            {
                                e.Cancel = true;
                                // No return is needed after these errors because the maximum is
                                // the last check.
                                Error = string.Format(Resources.GestorClase_ValorMaximoSuperado, Etiqueta, Maximo);
                            }
                        }
                        catch
                        {
                            e.Cancel = true;
                            Error = string.Format(Resources.GestorClase_FormatoCampoIncorrecto, Etiqueta);
                        }
                    }
                    else
                    {
                        try
                        {
                            int val = int.Parse(Valor.ToString());
                            if ((double)val > Maximo && ValorFueraRango != (float)val)
                            {
                                e.Cancel = true;
                                Error = string.Format(Resources.GestorClase_ValorMaximoSuperado, Etiqueta, Maximo);
                            }
                        }
                        catch
                        {
                            e.Cancel = true;
                            Error = string.Format(Resources.GestorClase_FormatoCampoIncorrecto, Etiqueta);
                        }
                    }
                }//end if Máximo
            }
        }


    }
}
