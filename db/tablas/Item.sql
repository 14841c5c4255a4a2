create table Item (
    IdItem integer primary key,
    Cabys varchar,
    CantidadMaxima numeric,
    CantidadMinima numeric,
    CategoriaMenu varchar,
    Codigo varchar,
    CodigoBarras varchar,
    CodigoImpuesto varchar,
    Costo numeric,
    Estado smallint,
    IdProveedor integer,
    Nombre varchar,
    Peso numeric,
    PrecioConImpuesto numeric,
    TarifaImpuesto varchar,
    UnidadMedida varchar,
    Utilidad numeric
);
