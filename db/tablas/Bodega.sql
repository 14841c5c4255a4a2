create table Bodega (
    IdBodega integer primary key,
    Estado smallint,
    Nombre varchar
);
