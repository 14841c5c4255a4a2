create table CobroCuentaPorCobrar (
    IdCobroCuentaPorCobrar integer primary key,
    IdCobro integer,
    IdCuentaPorCobrar integer,
    Interes numeric,
    MontoCobrado numeric,
    SaldoFinal numeric,
    SaldoInicial numeric
);
