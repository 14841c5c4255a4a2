create table Distrito (
    IdDistrito integer primary key,
    IdProvincia integer,
    IdCanton integer,
    Nombre varchar(100)
);
