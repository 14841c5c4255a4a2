create table Usuario (
    Login varchar primary key,
    Password varchar,
    Nombre varchar,
    EsAdmin smallint,
    EnviaDocumentos smallint
);
