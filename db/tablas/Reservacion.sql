create table Reservacion (
    IdReservacion integer primary key,
    Estado varchar,
    FechaReservacion timestamp,
    IdCliente integer,
    IdFactura integer,
    Observaciones varchar
);
