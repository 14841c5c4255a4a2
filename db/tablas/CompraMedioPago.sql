create table CompraMedioPago (
    IdCompraMedioPago integer primary key,
    Comprobante varchar,
    IdCompra integer,
    IdMedioPago varchar,
    Monto numeric,
    NumeroCheque varchar,
    Ultimos4Digitos varchar
);
