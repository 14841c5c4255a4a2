create table DetalleDescuentoCliente (
    IdDetalleDescuentoCliente integer primary key,
    Descripcion varchar,
    DescuentoPorcentaje numeric,
    IdCliente integer,
    PorDefecto smallint,
    SubtotalMaximo numeric,
    SubtotalMinimo numeric,
    TipoDescuento varchar
);
