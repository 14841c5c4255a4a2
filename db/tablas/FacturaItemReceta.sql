create table FacturaItemReceta (
    cantidad numeric,
    IdFacturaPadre integer,
    iditem integer
);
