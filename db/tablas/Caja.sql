create table Caja (
    IdCaja integer primary key,
    Estado varchar,
    FechaApertura timestamp,
    FechaCierre timestamp,
    IdTerminal integer,
    Login varchar,
    MontoApertura numeric,
    MontoCierre numeric,
    MontoCierreDolares numeric,
    MontoCierreSinpe numeric,
    MontoCierreTarjeta numeric,
    TipoCambio numeric
);
