create table Orden (
    IdOrden integer primary key,
    Estado varchar,
    FechaFinalizacion timestamp,
    FechaRegistro timestamp,
    IdFactura varchar,
    IdProforma integer,
    NumeroOrden varchar,
    Observaciones varchar,
    Prioridad integer,
    TipoCocina varchar,
    TipoOrden varchar,
    UsuarioFinaliza varchar
);
