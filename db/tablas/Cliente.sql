create table Cliente (
    IdCliente integer primary key,
    Identificacion varchar,
    Nombre varchar
);
