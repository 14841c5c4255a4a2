create table Mesa (
    IdMesa integer primary key,
    Estado varchar,
    IdPiso integer,
    IdUbicacion integer,
    Nombre varchar,
    Numero varchar,
    PosicionX integer,
    PosicionY integer,
    Rotacion integer,
    TipoMesa varchar
);
