create table ActividadCliente (
    IdCliente integer,
    Codigo varchar,
    Descripcion varchar,
    Estado smallint,
    Principal smallint,
    primary key (IdCliente, Codigo)
);
