create table ClienteSucursal (
    IdClienteSucursal integer primary key,
    Nombre varchar
);
