create table Proveedor (
    IdProveedor integer primary key,
    CorreoElectronico varchar,
    Estado smallint,
    IdCanton integer,
    IdDistrito integer,
    Identificacion varchar,
    IdProvincia integer,
    Nombre varchar,
    Observaciones varchar,
    OtrasSennas varchar,
    Telefono varchar,
    TipoIdentificacion varchar
);
