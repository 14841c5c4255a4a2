create table CobroArticulo (
    IdArticulo integer,
    IdCobro integer,
    IdCobroArticuo integer,
    MontoCobrado numeric,
    TipoCobro varchar
);
