create table ProformaItemReceta (
    IdProformaItemReceta integer primary key,
    Cantidad numeric,
    CategoriaMenu varchar,
    Descripcion varchar,
    Equivalencia numeric,
    Estado varchar,
    IdItem integer,
    IdItemPadre integer,
    IdProformaItem integer,
    IdProformaPadre integer,
    NumeroLineaPadre integer,
    Observaciones varchar,
    Tipo varchar,
    TipoCocina varchar,
    UnidadMedidaEquivalencia varchar
);
