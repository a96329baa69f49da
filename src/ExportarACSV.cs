/*
 * Builds CSV text in one shared StringBuilder, either field by field through NuevoCampo and
 * NuevaFila or from a whole DataTable, then writes it to a file, appends it to a file or returns
 * it as an in-memory stream. No member resets the buffer, so every export writes everything built
 * so far on this instance. Separately, it can save any stream as a file in a folder, creating the
 * folder if needed.
 */
using PelveBex.Properties;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PelveBex
{
    public class ExportarACSV
    {
        private StringBuilder _SB = new StringBuilder();
        private string fila = "";
        private string _Separador = ";";

        public string Separador
        {
            get { return _Separador; }
            set { _Separador = value; }
        }

        public void NuevoCampo(string campo)
        {
            // A separator goes only between fields; if the row already ends with one, none is
            // added, so "a;" plus "b" gives "a;b".
            if (!String.IsNullOrEmpty(fila) && !fila.EndsWith(Separador))
                fila += Separador;
            fila += campo;
        }
        /// <summary>
        /// The pending row is appended even when empty, which yields a blank line.
        /// </summary>
        public void NuevaFila()
        {
            _SB.Append(fila);
            _SB.Append(Environment.NewLine);
            fila = "";
        }

        private void DataTableToStringBuilder(DataTable dataTable)
        {
            string[] cols = dataTable.Columns.Cast<DataColumn>().Select(c => c.Caption).ToArray();
            _SB.AppendLine(string.Join(Separador, cols));

            foreach (DataRow row in dataTable.Rows)
            {
                // Line breaks are removed. A field is quoted only if it contains the separator,
                // with inner quotes doubled, so x;"y" becomes "x;""y""". Fields with quotes but no
                // separator stay as they are.
                string[] fields = row.ItemArray.Select(d => d.ToString().Replace("\n", "").Replace("\r", ""))
                    .Select(f => f.Contains(Separador) ? "\"" + f.Replace("\"", "\"\"") + "\"" : f).ToArray();
                _SB.AppendLine(string.Join(Separador, fields));
            }
        }

        public void GuardarDataTableEnFichero(DataTable dataTable, string nombreFichero, bool mostrarDialogos = true)
        {
            DataTableToStringBuilder(dataTable);
            GuardarFichero(nombreFichero, mostrarDialogos);
        }

        public void GuardarFichero(string nombreFichero, bool mostrarDialogos = true)
        {
            string rutaYNombreFichero = nombreFichero;
            // The dialog appears when the name is empty or dialogs are requested, with the given
            // name preselected. Cancelling returns without writing.
            if (String.IsNullOrEmpty(nombreFichero) | mostrarDialogos)
            {
                using (SaveFileDialog sf = new SaveFileDialog())
                {
                    sf.Filter = Resources.FicherosCSV + "|*.csv";
                    sf.Title = Resources.GuardarInformaciónEnFicheroCSV;
                    sf.FileName = rutaYNombreFichero;

                    if (sf.ShowDialog() != DialogResult.OK) return;

                    rutaYNombreFichero = sf.FileName;
                }
            }

            try
            {
                // Written as UTF-8 through Encoding.UTF8, which adds a byte order mark.
                File.WriteAllText(rutaYNombreFichero, _SB.ToString(), System.Text.Encoding.UTF8);

            }
            catch (IOException ex)
            {
                // An IOException is reported as the file being in use. Other errors fall to the
                // next handler, which shows or logs their message.
                if (mostrarDialogos)
                    PGMessageBox.Avisar(Resources.SeHaProducidoUnErrorGuardandoElFicheroCSV + ":\n" + Resources.ElFicheroEstáEnUso);
                else
                    PGLog.LogError(Resources.ElFicheroEstáEnUso, ex);
            }
            catch (Exception ex)
            {
                if (mostrarDialogos)
                    PGMessageBox.Avisar(Resources.SeHaProducidoUnErrorGuardandoElFicheroCSV + ":\n" + ex.Message);
                else
                    PGLog.LogError(Resources.SeHaProducidoUnErrorGuardandoElFicheroCSV, ex);
            }

        }

        public Stream GuardarDataTableEnStream(DataTable dataTable, bool mostrardialogos = true)
        {
            DataTableToStringBuilder(dataTable);
            // Encoded with the system default encoding, unlike the UTF-8 file, so non-ASCII text
            // can yield different bytes.
            return new MemoryStream(Encoding.Default.GetBytes(_SB.ToString()));
        }

        public void AnyadirAFichero(string nombreFichero)
        {
            File.AppendAllText(nombreFichero, _SB.ToString());
        }


        /// <summary>
        /// Guarda los bytes recibidos como un fichero en la carpeta especificada
        /// </summary>
        public bool GardarSecuenciaBytesComoFichero(string rutaFichero, string nombreFichero, Stream secuenciaBytes)
        {
            bool bRes = false;
            string rutaCompletaFichero = "";
            try
            {
                DirectoryInfo carpeta = new DirectoryInfo(rutaFichero);
                if (!carpeta.Exists)
                    carpeta.Create();

                rutaCompletaFichero = Path.Combine(rutaFichero, nombreFichero);

                using (FileStream fileStream = new FileStream(rutaCompletaFichero, FileMode.Create))
                {
                    // Copies from the stream's current position; bRes becomes true only after the
                    // copy completes.
                    secuenciaBytes.CopyTo(fileStream);
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                PGLog.LogError(ex.Message + ": " + rutaCompletaFichero, ex);
            }
            return bRes;
        }
    }
}
