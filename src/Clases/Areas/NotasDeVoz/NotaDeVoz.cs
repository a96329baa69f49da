/*
 * Stores recorded voice notes as database audio linked to a warning trigger, and plays a stored
 * note back. Storing reads a WAV from a temporary folder and queues new rows on the caller's data
 * context, so the caller must submit the changes for anything to be saved. Playback loads the
 * stored bytes and plays them without waiting for the sound to finish.
 */
using BD;
using System;
using System.Data.Linq;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Media;

namespace PelveBex.Clases.Areas.NotasDeVoz
{
    public static class NotaDeVoz
    {
        /// <summary>
        /// The path is relative to the process working directory, so the "Temporal" folder must sit
        /// under it; returns false when the file is missing or any step throws.
        /// </summary>
        public static bool AsociarNotaDeVozADisparo(BDDataContext dc, string notaVoz, int idDisparoAviso)
        {
            // comprobamos que el fichero exista
            var rutaTemporal = "Temporal/" + notaVoz + ".wav";
            if (!File.Exists(rutaTemporal))
            {
                PGLog.LogInfo("Error recuperando nota de voz: El fichero " + notaVoz + " no existe");
                return false;
            }

            // extraer de audio
            try
            {
                var bArchivo = File.ReadAllBytes(rutaTemporal);
                var audio = new SBA_Audio();
                audio.Stream = new Binary(bArchivo);

                var audioDisparo = new SBA_Audio_DisparoAviso();
                audioDisparo.IDDisparoAviso = idDisparoAviso;
                audioDisparo.SBA_Audio = audio;

                // Only queued: the row and its audio are written when the caller runs
                // SubmitChanges on the same context.
                dc.SBA_Audio_DisparoAvisos.InsertOnSubmit(audioDisparo);

                // The temporary file is removed once the rows are queued, so after this the bytes
                // exist only in the pending insert.
                File.Delete(rutaTemporal);
                return true;
            }
            catch(Exception e)
            {
                PGLog.LogError("Error recuperando nota de voz " + notaVoz, e);
                return false;
            }

        }

        /// <summary>
        /// An unknown ID returns silently with nothing played.
        /// </summary>
        public static void ReproducirNotaDeVoz(BDDataContext dc, int idNotaVoz)
        {
            var audio = dc.SBA_Audios.FirstOrDefault(x => x.ID == idNotaVoz);
            if (audio == null)
                return;
            // The bytes are copied into a fresh stream rewound to the start, because the player
            // reads from the current position.
            var s = new MemoryStream(audio.Stream.ToArray());
            s.Seek(0, SeekOrigin.Begin);
            using (var player = new System.Media.SoundPlayer(s))
            {
                // Se carga antes de cerrar el flujo: Mono lo lee en otro hilo al reproducir.
                player.Load();
                player.Play();                
                s.Close();
            }
        }
    }
}
