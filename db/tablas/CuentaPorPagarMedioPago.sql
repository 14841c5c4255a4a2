create table CuentaPorPagarMedioPago (
    IdCuentaPorPagarMedioPago integer primary key,
    Comprobante varchar,
    FechaPago timestamp,
    IdCuentaPorPagar integer,
    IdMedioPago varchar,
    Monto numeric,
    NumeroCheque varchar,
    Ultimos4Digitos varchar
);
