create table Actividad (
    Codigo varchar primary key,
    Descripcion varchar,
    NombreComercial varchar,
    Principal smallint
);
