create table Caja (
    IdCaja integer primary key,
    IdTerminal integer,
    Login varchar,
    FechaApertura timestamp,
    FechaCierre timestamp,
    MontoApertura numeric,
    MontoCierre numeric,
    Estado varchar,
    TipoCambio numeric,
    MontoCierreDolares numeric,
    MontoCierreTarjeta numeric,
    MontoCierreSinpe numeric
);
