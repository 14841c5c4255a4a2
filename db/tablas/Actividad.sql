create table Actividad (
    Codigo varchar,
    Descripcion varchar,
    NombreComercial varchar,
    Principal smallint
);
