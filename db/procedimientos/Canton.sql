-- Cantons. The Insertar, Modificar and Eliminar procedures return how many rows they changed;
-- in paConsultar a null filter, or an id of 0, matches every row, and the name matches any part.
create function paInsertarCanton(IdCanton integer, IdProvincia integer, Nombre varchar) returns integer language sql as $$
    with filas as (insert into Canton (IdCanton, IdProvincia, Nombre) values (IdCanton, IdProvincia, Nombre) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarCanton(IdCanton integer, IdProvincia integer, Nombre varchar) returns integer language sql as $$
    with filas as (update Canton c set IdProvincia = paModificarCanton.IdProvincia, Nombre = paModificarCanton.Nombre
                   where c.IdCanton = paModificarCanton.IdCanton returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCanton(IdCanton integer) returns integer language sql as $$
    with filas as (delete from Canton c where c.IdCanton = paEliminarCanton.IdCanton returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCanton(IdCanton integer) returns setof Canton language sql stable as $$
    select * from Canton c where c.IdCanton = paObtenerCanton.IdCanton
$$;

create function paObtenerTodosCanton() returns setof Canton language sql stable as $$
    select * from Canton order by IdCanton
$$;

create function paConsultarCanton(IdCanton integer, IdProvincia integer, Nombre varchar) returns setof Canton language sql stable as $$
    select * from Canton c
    where (coalesce(paConsultarCanton.IdCanton, 0) = 0 or c.IdCanton = paConsultarCanton.IdCanton)
      and (coalesce(paConsultarCanton.IdProvincia, 0) = 0 or c.IdProvincia = paConsultarCanton.IdProvincia)
      and (paConsultarCanton.Nombre is null or c.Nombre like '%' || paConsultarCanton.Nombre || '%')
    order by c.IdCanton
$$;
