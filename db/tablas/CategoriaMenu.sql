create table CategoriaMenu (
    CategoriaMenu varchar primary key,
    Estado smallint,
    Imagen bytea,
    ImprimirEnPedido smallint,
    MostraFiltroAppRestaurante smallint,
    MostrarEnMenu smallint,
    Nombre varchar,
    NombreImpresora varchar,
    TipoCocina varchar
);
