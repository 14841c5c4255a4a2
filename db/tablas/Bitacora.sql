create table Bitacora (
    IdBitacora integer primary key,
    Accion varchar,
    Clase varchar,
    Fecha timestamp,
    IdObjeto integer,
    Objeto varchar,
    Observaciones varchar,
    Usuario varchar
);
