create table CargoHabitacion (
    IdCargoHabitacion integer primary key,
    Cantidad numeric,
    IdItem integer,
    IdReservacionDetalle integer,
    ImpuestoPorcentaje numeric,
    Observaciones varchar,
    PrecioConImpuesto numeric,
    PrecioSinImpuesto numeric,
    SubTotal numeric,
    Total numeric,
    TotalImpuestos numeric
);
