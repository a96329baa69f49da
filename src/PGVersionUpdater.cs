/*
 * Installs software versions from zip packages. GuardarDatosVersion writes received bytes to a
 * temporary zip. ExtraerFicheroVersion checks the zip's layout and entry paths and unpacks it into
 * the versions folder beside the executable's folder. From there, InstalarVersionClienteWeb copies
 * the client folder into the web root in PathIIS. ActualizarVersionServidor backs up the running
 * program and launches a batch script that replaces the executable and restarts it. All paths
 * except PathIIS come from the executable's location; PathIIS must be set by callers before the
 * client install.
 */
namespace PelveBex
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Ionic.Zip;

    public static class PGVersionUpdater
    {
        /// <summary>
        /// These two names are relative, so they resolve against the current directory. The script
        /// started from there finds the exclusion list by the same relative name.
        /// </summary>
        public static string PathUpdateBatFile { get { return "PGUpdateVersion.bat"; } }
        public static string PathUpdateFileExclusionList { get { return "PGFicherosExclusion.txt"; } }
        public static string PathActual { get { return Path.GetDirectoryName(Application.ExecutablePath); } }
        /// <summary>
        /// For example, an executable in C:\App\Bin gives C:\App\Bin\..\Versiones, which resolves
        /// to C:\App\Versiones.
        /// </summary>
        public static string PathVersiones { get { return PathActual + @"\..\Versiones"; } }
        public static string PathIIS { get; set; }
        public static string PathClienteEnIIS { get { return PathIIS + @"\Cliente"; } }
        public static string PathBackup { get { return PathActual + @"\..\BackupVersionActual"; } }

        private static ZipFile ObtenerZipFile(string fileName)
        {
            ZipFile file = new ZipFile(fileName) { Password = "<zip-password>" };
            return file;
        }

        /// <summary>
        /// Copies recursively and overwrites existing files. A separator is appended to destino so
        /// entry names can be concatenated onto it. A failure on any single entry is caught and the
        /// loop moves on, so the copy can end partial without an error.
        /// </summary>
        public static void CopiarDirectorio(string origen,string destino)
        {
            if (destino[destino.Length - 1] != System.IO.Path.DirectorySeparatorChar) destino += System.IO.Path.DirectorySeparatorChar;
            if (!System.IO.Directory.Exists(destino)) System.IO.Directory.CreateDirectory(destino);
            string[] fileDirs = System.IO.Directory.GetFileSystemEntries(origen);
            foreach (string fileDir in fileDirs)
            {
                try
                {
                    if (System.IO.Directory.Exists(fileDir))
                        CopiarDirectorio(fileDir, destino + System.IO.Path.GetFileName(fileDir));
                    else
                        System.IO.File.Copy(fileDir, destino + System.IO.Path.GetFileName(fileDir), true);
                }
                catch { }
            }
        }

        /// <summary>
        /// The package must hold a root folder named like the zip file without its extension. For
        /// example, pkg.zip needs the directory entries pkg/PAServidor/ and pkg/PACliente/ plus
        /// pkg/PAServidor/PAServidor.exe and pkg/PACliente/PACliente.application. The file is
        /// disposed on both outcomes.
        /// </summary>
        public static void ComprobarFicheroVersion(string fileName)
        {
            ZipFile file = ObtenerZipFile(fileName);
            string zipRoot = Path.GetFileNameWithoutExtension(fileName);
            file.Password = "<zip-password>";
            ZipEntry servidorDir = file.FirstOrDefault(x => x.IsDirectory && x.FileName == zipRoot + "/PAServidor/");
            ZipEntry clienteDir = file.FirstOrDefault(x => x.IsDirectory && x.FileName == zipRoot + "/PACliente/");
            ZipEntry clienteApplication = file.FirstOrDefault(x => x.FileName == zipRoot + "/PACliente/PACliente.application");
            ZipEntry servidorExecutable = file.FirstOrDefault(x => x.FileName == zipRoot + "/PAServidor/PAServidor.exe");

            if (servidorDir == null || clienteDir == null || clienteApplication == null || servidorExecutable == null)
            {
                file.Dispose();
                throw new Exception("El fichero no contiene los ficheros correctos de la versión.");
            }

            file.Dispose();
        }

        public static void GuardarDatosVersion(byte[] datos, PGVersionSoftware version)
        {
            // The zip is written to the current directory and deleted after extraction. If
            // extraction throws, the delete is skipped and the file stays.
            string zipName = "Helpnex_" + version.ToString() + ".zip";
            FileStream fs = new FileStream(zipName, FileMode.Create, FileAccess.Write);
            fs.Write(datos, 0, datos.Length);
            fs.Close();
            ExtraerFicheroVersion(zipName);
            File.Delete(zipName);
        }

        /// <summary>
        /// Validates the layout first. Each entry name is then resolved against the full versions
        /// path and must stay under it: an entry like "../x.dll" aborts before anything is
        /// extracted. The trailing separator stops a sibling folder such as Versiones2 from passing
        /// the prefix test.
        /// </summary>
        public static void ExtraerFicheroVersion(string fileName)
        {
            ComprobarFicheroVersion(fileName);
            if (!Directory.Exists(PathVersiones))
                Directory.CreateDirectory(PathVersiones);
            ZipFile file = ObtenerZipFile(fileName);
            string carpetaDestino = Path.GetFullPath(PathVersiones);
            if (!carpetaDestino.EndsWith(Path.DirectorySeparatorChar.ToString()))
                carpetaDestino += Path.DirectorySeparatorChar;
            foreach (ZipEntry entrada in file)
            {
                string rutaEntrada = Path.GetFullPath(Path.Combine(carpetaDestino, entrada.FileName));
                if (!rutaEntrada.StartsWith(carpetaDestino, StringComparison.OrdinalIgnoreCase))
                {
                    file.Dispose();
                    throw new Exception("El fichero contiene rutas fuera de la carpeta de versiones.");
                }
            }
            file.ExtractAll(PathVersiones, ExtractExistingFileAction.OverwriteSilently);
            file.Dispose();
        }

        public static string ObtenerPathInstaladorCliente(PGVersionSoftware version)
        {
            // Matches by substring anywhere in the full directory path and takes the first hit
            // from GetDirectories. Null means there is no such folder or no PACliente inside it.
            string versionPath = Directory.GetDirectories(PathVersiones).FirstOrDefault(d => d.Contains(version.ToString()));
            if (versionPath == null)
                return null;
            string clientePath = versionPath + @"\PACliente";
            if (!Directory.Exists(clientePath))
                return null;
            return clientePath;
        }

        /// <summary>
        /// PathIIS must be set first. Both paths are logged before the installer check, so a failed
        /// lookup still leaves its trace in the log.
        /// </summary>
        public static void InstalarVersionClienteWeb(PGVersionSoftware version)
        {
            if (PathIIS == null)
                throw new Exception("No se ha encontrado la carpeta wwwroot de IIS.");

            string host = PathClienteEnIIS;
            string instalador = ObtenerPathInstaladorCliente(version);

            PGLog.LogInfo("Dirección Web Cliente:" + PathClienteEnIIS);
            PGLog.LogInfo("Dirección Instalador Cliente:" + instalador);

            if (instalador == null)
                throw new Exception("No se ha encontrado la carpeta del instalador cliente para la versión " + version.ToString() + ".");

            if (!Directory.Exists(instalador))
                Directory.CreateDirectory(instalador);

            CopiarDirectorio(instalador, host);
        }

        /// <summary>
        /// Copies the whole executable folder over the backup folder. Older backup files that are
        /// absent from the current folder remain.
        /// </summary>
        public static void BackupEjecutableActual()
        {
            if (!Directory.Exists(PathBackup))
                Directory.CreateDirectory(PathBackup);

            CopiarDirectorio(PathActual, PathBackup);
        }

        /// <summary>
        /// Requires a versions folder named after the version that holds an executable with the
        /// running one's file name. The steps run in order: backup, exclusion list, script, then
        /// the script starts. Nothing is replaced while this process runs.
        /// </summary>
        public static void ActualizarVersionServidor(PGVersionSoftware version)
        {
            string versionPath = PathVersiones + @"\Helpnex_" + version.ToString();
            if (!Directory.Exists(versionPath))
                throw new Exception("La versión para actualizar no se encuentra en el repositorio de versiones.");

            if (!File.Exists(versionPath + @"\PAServidor\" + Path.GetFileName(Application.ExecutablePath)))
                throw new Exception("La versión de repositorio de la versión no contiene el fichero ejecutable actual.");

            BackupEjecutableActual();

            if (File.Exists(PathUpdateFileExclusionList))
                File.Delete(PathUpdateFileExclusionList);
            // Each line is a string that xcopy matches against source paths. Matching files, such
            // as configuration files and the update files themselves, are not copied over.
            File.WriteAllText(PathUpdateFileExclusionList, ".Config\r\n.config\r\nPGFicherosExclusion.txt\r\nPGUpdateVersion.bat\r\nPGUpdateVersion\r\nPGFicherosExclusion");

            string exePath = Application.ExecutablePath;
            string batString = @"ECHO OFF";
            batString += "\r\n:COMIENZO";
            // Retries the delete until it succeeds, which happens only once the running process
            // has exited and released the executable.
            batString += "\r\nDEL /F /Q \"" + exePath + "\"";
            batString += "\r\nIF EXIST \"" + exePath + "\" GOTO COMIENZO";
            // /E copies subfolders, /C continues on errors, /R overwrites read-only files, /Y
            // skips prompts, /Z copies in restartable mode, and /Q keeps it quiet.
            batString += "\r\nxcopy \"" + versionPath + @"\PAServidor"" """ + PathActual + "\" /E /C /Q /R /Y /Z /EXCLUDE:PGFicherosExclusion.txt";
            // The empty quoted argument is the window title, which start expects before a quoted
            // program path.
            batString += "\r\nstart \"\" \"" + exePath + "\"";

            if (File.Exists(PathUpdateBatFile))
                File.Delete(PathUpdateBatFile);
            File.WriteAllText(PathUpdateBatFile, batString);

            Process.Start(PathUpdateBatFile);
        }
    }
}
