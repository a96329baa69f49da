-- Filas del módulo de ejemplo (examples/ModuloEjemplo), aparte del esquema principal.
-- Se aplican después de src/BD/Esquema.sql. Los IDs 900 / 90001 son los de ModuloEjemplo.
-- El módulo solo llega a la sesión del cliente si la licencia lo incluye (aquí no se crea ninguna).
INSERT INTO PGT_Seccion (ID, Nombre) VALUES (900, N'Ejemplos')
GO
INSERT INTO PGT_Modulo (ID, Nombre, IDSeccion) VALUES (900, N'Ejemplo', 900)
GO
INSERT INTO PGT_Apartado (ID, Nombre, IDModulo) VALUES (90001, N'Personas', 900)
GO
-- Permiso del perfil Administrador (-1) sobre el apartado Personas.
INSERT INTO PGT_Permiso_Perfil_Apartado (IDPerfil, IDApartado) VALUES (-1, 90001)
GO
INSERT INTO PAC_Persona (NombreCompleto, Email) VALUES (N'Ana García López', N'ana.garcia@ejemplo.example')
GO
INSERT INTO PAC_Persona (NombreCompleto, Email) VALUES (N'Bruno Martín Ruiz', N'bruno.martin@ejemplo.example')
GO
INSERT INTO PAC_Persona (NombreCompleto, Email) VALUES (N'Carmen Sánchez Gil', NULL)
GO
