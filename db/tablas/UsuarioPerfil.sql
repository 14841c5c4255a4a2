create table UsuarioPerfil (
    Login varchar,
    IdPerfil integer,
    CodPantalla varchar,
    Permiso smallint,
    primary key (Login, CodPantalla)
);
