create table ReservacionDetalle (
    IdReservacionDetalle integer primary key,
    FechaIngreso timestamp,
    FechaSalida timestamp,
    IdHabitacion integer,
    IdReservacion integer,
    ImpuestoPorcentaje numeric,
    Observaciones varchar,
    PrecioConImpuesto numeric
);
