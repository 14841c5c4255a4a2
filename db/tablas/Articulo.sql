create table Articulo (
    IdArticulo integer primary key,
    Caracteristicas varchar,
    Codigo varchar,
    Color varchar,
    DiasDeGracia integer,
    DiasPlazo integer,
    Estado varchar,
    FechaIngreso timestamp,
    IdCliente integer,
    Interes numeric,
    Marca varchar,
    Modelo varchar,
    MontoEmpeno numeric,
    PrecioVendido numeric,
    Serie varchar,
    Tipo varchar
);
