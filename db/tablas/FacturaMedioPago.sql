create table FacturaMedioPago (
    IdFacturaMedioPago integer primary key,
    Comprobante varchar,
    IdFactura integer,
    Idmediopago varchar,
    monto numeric,
    NumeroCheque varchar,
    Ultimos4Digitos varchar
);
