// Sustituto de la biblioteca NXServiceInstaller, que instala, consulta, arranca y reinicia
// PAServidor como servicio de Windows a través del administrador de servicios.
// Aquí no hay administrador de servicios de Windows: el servicio no está instalado ni en marcha,
// y PAServidor se ejecuta siempre como programa interactivo.
using System;

/// <summary>
/// Control del servicio de Windows de PAServidor (sustituto: servicio no instalado).
/// </summary>
public class NXServiceInstaller
{
    /// <summary>
    /// Indica si el servicio está instalado. Siempre false.
    /// </summary>
    public bool IsServiceInstalled()
    {
        return false;
    }

    /// <summary>
    /// Indica si el servicio está en marcha. Siempre false.
    /// </summary>
    public bool IsServiceRunning()
    {
        return false;
    }

    /// <summary>
    /// Arranca el servicio. Falla: no está instalado.
    /// </summary>
    public void Start()
    {
        throw new InvalidOperationException("El servicio de Windows de PAServidor no está instalado.");
    }

    /// <summary>
    /// Reinicia el servicio. Falla: no está instalado.
    /// </summary>
    public void RestartService()
    {
        throw new InvalidOperationException("El servicio de Windows de PAServidor no está instalado.");
    }
}
