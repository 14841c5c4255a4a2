create table ComprobanteElectronicoMensaje (
    IdComprobanteElectronicoMensaje integer primary key,
    Estado varchar,
    FechaMensaje timestamp,
    FechaRegistro timestamp,
    IdComprobanteElectronico integer,
    RespuestaXML varchar
);
