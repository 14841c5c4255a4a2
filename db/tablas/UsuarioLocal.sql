create table UsuarioLocal (
    Estado smallint,
    IdLocal integer,
    Login varchar
);
