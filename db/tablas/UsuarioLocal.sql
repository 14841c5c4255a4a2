create table UsuarioLocal (
    IdLocal integer,
    Login varchar,
    Estado smallint,
    primary key (IdLocal, Login)
);
