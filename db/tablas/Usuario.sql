create table Usuario (
    EnviaDocumentos smallint,
    EsAdmin smallint,
    Login varchar,
    Nombre varchar,
    Password varchar
);
