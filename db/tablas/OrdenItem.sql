create table OrdenItem (
    IdOrdenItem integer primary key,
    IdFactura integer,
    IdItem integer,
    IdOrden integer,
    NumeroLinea integer
);
