-- Provinces. The Insertar, Modificar and Eliminar procedures return how many rows they changed;
-- in paConsultar a null filter, or an id of 0, matches every row, and the name matches any part.
create function paInsertarProvincia(IdProvincia integer, Nombre varchar) returns integer language sql as $$
    with filas as (insert into Provincia (IdProvincia, Nombre) values (IdProvincia, Nombre) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarProvincia(IdProvincia integer, Nombre varchar) returns integer language sql as $$
    with filas as (update Provincia p set Nombre = paModificarProvincia.Nombre
                   where p.IdProvincia = paModificarProvincia.IdProvincia returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarProvincia(IdProvincia integer) returns integer language sql as $$
    with filas as (delete from Provincia p where p.IdProvincia = paEliminarProvincia.IdProvincia returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerProvincia(IdProvincia integer) returns setof Provincia language sql stable as $$
    select * from Provincia p where p.IdProvincia = paObtenerProvincia.IdProvincia
$$;

create function paObtenerTodosProvincia() returns setof Provincia language sql stable as $$
    select * from Provincia order by IdProvincia
$$;

create function paConsultarProvincia(IdProvincia integer, Nombre varchar) returns setof Provincia language sql stable as $$
    select * from Provincia p
    where (coalesce(paConsultarProvincia.IdProvincia, 0) = 0 or p.IdProvincia = paConsultarProvincia.IdProvincia)
      and (paConsultarProvincia.Nombre is null or p.Nombre like '%' || paConsultarProvincia.Nombre || '%')
    order by p.IdProvincia
$$;
