namespace PelveBex
{
    /// <summary>
    /// Formatos con que se muestra o edita una fecha (ver PGUtilidades.FormatoDePGFormatoFecha).
    /// </summary>
    public enum PGFormatoFecha
    {
        Fecha,
        Fecha_Hora,
        Fecha_Hora_Segundo,
        Fecha_Hora_Segundo_Milisegundo,
        Hora,
        Hora_Minuto,
        Hora_Segundo,
        Hora_Segundo_Milisegundo,
        Año,
        Mes,
        Mes_Año,
        Dia_Mes,
        DiaSemana
    }
}
