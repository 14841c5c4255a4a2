create table ActividadCliente (
    Codigo varchar,
    Descripcion varchar,
    Estado smallint,
    IdCliente integer,
    Principal smallint
);
