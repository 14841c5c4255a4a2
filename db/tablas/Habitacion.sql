create table Habitacion (
    IdHabitacion integer primary key,
    Descripcion varchar,
    Estado smallint,
    ImpuestoPorcentaje numeric,
    Nombre varchar,
    Observaciones varchar,
    PrecioConImpuesto numeric,
    Tipo varchar
);
