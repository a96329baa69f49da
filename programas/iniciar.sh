#!/usr/bin/env bash
# Arranca un programa de PelveBex con el sustituto de SQL Server y el ejemplo (examples/).
# Uso: programas/iniciar.sh servidor|cliente|biblioteca
# Sin DISPLAY, el programa se abre bajo Xvfb (xvfb-run).
set -euo pipefail
cd "$(dirname "$0")/.."
SALIDA="$PWD/out"
case "${1:-}" in
    servidor) exe=PAServidor.exe ;;
    cliente) exe=PACliente.exe ;;
    biblioteca) exe=EjemploBiblioteca.exe ;;
    *) echo "Uso: $0 servidor|cliente|biblioteca" >&2; exit 2 ;;
esac
for p in programas/PAServidor programas/PACliente examples/ModuloEjemplo/Modulo \
         examples/ModuloEjemplo/Servicio examples/EjemploBiblioteca; do
    dotnet build "$p" -v q -nologo -o "$SALIDA/programa" > /dev/null
done
# El sustituto de SQL Server en 127.0.0.1:14330, si no hay ya uno escuchando; la base de datos nueva
# se crea con el esquema y las filas del ejemplo.
if ! (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null; then
    dotnet build stubs/ServidorSQL -c Release -v q -nologo -o "$SALIDA/ServidorSQL" > /dev/null
    cat src/BD/Esquema.sql examples/ModuloEjemplo/Ejemplo.sql > "$SALIDA/esquema.sql"
    dotnet "$SALIDA/ServidorSQL/ServidorSQL.dll" --puerto 14330 --bd "$SALIDA/pelvebex.db" \
        --esquema "$SALIDA/esquema.sql" > "$SALIDA/ServidorSQL.log" 2>&1 &
    until grep -q escuchando "$SALIDA/ServidorSQL.log" 2>/dev/null; do sleep 0.2; done
fi
cd "$SALIDA/programa"
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    exec mono "$exe"
else
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe"
fi
