create table ConfirmacionComprobanteElectronicoDetalle (
    ExoneracionMonto numeric,
    IdConfirmacionComprobanteElectronico integer,
    ImpuestoPorcentaje numeric,
    SubTotal numeric,
    Total numeric,
    TotalImpuestos numeric
);
