create table ItemReceta (
    IdItemReceta integer primary key,
    Cantidad numeric,
    CantidadMin numeric,
    CategoriaMenu varchar,
    EsIntercambiable smallint,
    EsOpcional smallint,
    IdItem integer,
    IdItemHijo integer,
    PrecioUnitarioConImpuesto numeric
);
