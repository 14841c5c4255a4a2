create table XMLComprobanteElectronico (
    IdComprobanteElectronico integer,
    XML varchar
);
