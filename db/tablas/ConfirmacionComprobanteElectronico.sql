create table ConfirmacionComprobanteElectronico (
    IdConfirmacionComprobanteElectronico integer primary key,
    CodigoMoneda varchar,
    FechaDeRegistro timestamp,
    NombreProveedor varchar,
    NumeroConsecutivo varchar,
    TipoCambio numeric,
    TotalComprobante numeric
);
