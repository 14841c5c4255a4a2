create table Provincia (
    IdProvincia integer primary key,
    Nombre varchar(100)
);
