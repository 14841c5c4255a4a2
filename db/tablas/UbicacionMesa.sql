create table UbicacionMesa (
    IdUbicacionMesa integer primary key,
    Descripcion varchar,
    Estado smallint,
    IdPiso integer
);
