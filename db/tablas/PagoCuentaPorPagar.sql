create table PagoCuentaPorPagar (
    IdPagoCuentaPorPagar integer primary key,
    IdCuentaPorPagar integer,
    IdPago integer,
    Interes numeric,
    MontoPagado numeric,
    SaldoFinal numeric,
    SaldoInicial numeric
);
