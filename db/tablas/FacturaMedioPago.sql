create table FacturaMedioPago (
    IdFacturaMedioPago integer primary key,
    Comprobante varchar,
    IdFactura integer,
    IdMedioPago varchar,
    Monto numeric,
    NumeroCheque varchar,
    Ultimos4Digitos varchar
);
