create table CobroArticulo (
    IdCobroArticuo integer primary key,
    IdArticulo integer,
    IdCobro integer,
    MontoCobrado numeric,
    TipoCobro varchar
);
