create table ConsecutivoComprobanteElectronico (
    IdLocal integer,
    IdTerminal integer,
    TipoComprobante integer,
    Consecutivo integer,
    primary key (IdLocal, IdTerminal, TipoComprobante)
);
