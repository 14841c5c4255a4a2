create table Perfil (
    IdPerfil integer primary key,
    Estado smallint,
    Nombre varchar
);
