create table Terminal (
    IdTerminal integer primary key,
    Estado smallint,
    ImpresoraCocina varchar,
    ImpresoraFacturar varchar,
    Nombre varchar
);
