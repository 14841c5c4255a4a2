create table Canton (
    IdCanton integer primary key,
    IdProvincia integer,
    Nombre varchar(100)
);
