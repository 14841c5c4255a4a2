create table EnviarCorreo (
    IdEnviarCorreo integer primary key,
    CC varchar,
    Estado varchar,
    IdComprobanteElectronico integer,
    IdEmisorFacturaElectronica integer,
    IdFactura integer,
    Para varchar,
    PDF bytea,
    Texto varchar
);
