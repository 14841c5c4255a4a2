create table UsuarioPerfil (
    CodPantalla varchar,
    IdPerfil integer,
    Login varchar,
    Permiso smallint
);
