create table ConsecutivoComprobanteElectronico (
    Consecutivo integer,
    IdLocal integer,
    IdTerminal integer,
    TipoComprobante integer
);
