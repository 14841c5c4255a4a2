-- Profiles. The Insertar, Modificar and Eliminar procedures return how many rows they changed.
create function paInsertarPerfil(IdPerfil integer, Nombre varchar, Estado smallint) returns integer language sql as $$
    with filas as (insert into Perfil (IdPerfil, Nombre, Estado) values (IdPerfil, Nombre, Estado) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarPerfil(IdPerfil integer, Nombre varchar, Estado smallint) returns integer language sql as $$
    with filas as (update Perfil p set Nombre = paModificarPerfil.Nombre, Estado = paModificarPerfil.Estado
                   where p.IdPerfil = paModificarPerfil.IdPerfil returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarPerfil(IdPerfil integer) returns integer language sql as $$
    with filas as (delete from Perfil p where p.IdPerfil = paEliminarPerfil.IdPerfil returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerPerfil(IdPerfil integer) returns setof Perfil language sql stable as $$
    select * from Perfil p where p.IdPerfil = paObtenerPerfil.IdPerfil
$$;

create function paObtenerTodosPerfil() returns setof Perfil language sql stable as $$
    select * from Perfil order by IdPerfil
$$;

-- An id of 0 or a null name matches every profile; Estado always carries a value and filters.
create function paConsultarPerfil(IdPerfil integer, Nombre varchar, Estado smallint) returns setof Perfil language sql stable as $$
    select * from Perfil p
    where (coalesce(paConsultarPerfil.IdPerfil, 0) = 0 or p.IdPerfil = paConsultarPerfil.IdPerfil)
      and (paConsultarPerfil.Nombre is null or p.Nombre like '%' || paConsultarPerfil.Nombre || '%')
      and (paConsultarPerfil.Estado is null or p.Estado = paConsultarPerfil.Estado)
    order by p.IdPerfil
$$;
