create table CobroMedioPago (
    IdCobroMedioPago integer primary key,
    Comprobante varchar,
    FechaPago timestamp,
    IdCobro integer,
    IdMedioPago varchar,
    Monto numeric,
    NumeroCheque varchar,
    Ultimos4Digitos varchar
);
