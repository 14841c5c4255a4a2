-- Districts. The Insertar, Modificar and Eliminar procedures return how many rows they changed;
-- in paConsultar a null filter, or an id of 0, matches every row, and the name matches any part.
create function paInsertarDistrito(IdDistrito integer, IdProvincia integer, IdCanton integer, Nombre varchar) returns integer language sql as $$
    with filas as (insert into Distrito (IdDistrito, IdProvincia, IdCanton, Nombre) values (IdDistrito, IdProvincia, IdCanton, Nombre) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarDistrito(IdDistrito integer, IdProvincia integer, IdCanton integer, Nombre varchar) returns integer language sql as $$
    with filas as (update Distrito d set IdProvincia = paModificarDistrito.IdProvincia, IdCanton = paModificarDistrito.IdCanton,
                                         Nombre = paModificarDistrito.Nombre
                   where d.IdDistrito = paModificarDistrito.IdDistrito returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarDistrito(IdDistrito integer) returns integer language sql as $$
    with filas as (delete from Distrito d where d.IdDistrito = paEliminarDistrito.IdDistrito returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerDistrito(IdDistrito integer) returns setof Distrito language sql stable as $$
    select * from Distrito d where d.IdDistrito = paObtenerDistrito.IdDistrito
$$;

create function paObtenerTodosDistrito() returns setof Distrito language sql stable as $$
    select * from Distrito order by IdDistrito
$$;

create function paConsultarDistrito(IdDistrito integer, IdProvincia integer, IdCanton integer, Nombre varchar) returns setof Distrito language sql stable as $$
    select * from Distrito d
    where (coalesce(paConsultarDistrito.IdDistrito, 0) = 0 or d.IdDistrito = paConsultarDistrito.IdDistrito)
      and (coalesce(paConsultarDistrito.IdProvincia, 0) = 0 or d.IdProvincia = paConsultarDistrito.IdProvincia)
      and (coalesce(paConsultarDistrito.IdCanton, 0) = 0 or d.IdCanton = paConsultarDistrito.IdCanton)
      and (paConsultarDistrito.Nombre is null or d.Nombre like '%' || paConsultarDistrito.Nombre || '%')
    order by d.IdDistrito
$$;
