create table Parametro (
    IdParametro integer primary key,
    TipoParametro char(2),
    Valor varchar(500)
);
