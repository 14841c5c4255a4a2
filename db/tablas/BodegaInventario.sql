create table BodegaInventario (
    IdBodegaInventario integer primary key,
    Devueltas numeric,
    Existencias numeric,
    IdBodega integer,
    IdItem integer,
    Reservadas numeric
);
