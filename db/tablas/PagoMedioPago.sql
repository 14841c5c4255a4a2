create table PagoMedioPago (
    IdPagoMedioPago integer primary key,
    Comprobante varchar,
    FechaPago timestamp,
    IdMedioPago varchar,
    IdPago integer,
    Monto numeric,
    NumeroCheque varchar,
    Ultimos4Digitos varchar
);
