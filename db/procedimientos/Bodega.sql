-- Warehouses. The Insertar, Modificar and Eliminar procedures return how many rows they changed.
create function paInsertarBodega(IdBodega integer, Nombre varchar, Estado smallint) returns integer language sql as $$
    with filas as (insert into Bodega (IdBodega, Nombre, Estado) values (IdBodega, Nombre, Estado) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarBodega(IdBodega integer, Nombre varchar, Estado smallint) returns integer language sql as $$
    with filas as (update Bodega b set Nombre = paModificarBodega.Nombre, Estado = paModificarBodega.Estado
                   where b.IdBodega = paModificarBodega.IdBodega returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarBodega(IdBodega integer) returns integer language sql as $$
    with filas as (delete from Bodega b where b.IdBodega = paEliminarBodega.IdBodega returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerBodega(IdBodega integer) returns setof Bodega language sql stable as $$
    select * from Bodega b where b.IdBodega = paObtenerBodega.IdBodega
$$;

create function paObtenerTodosBodega() returns setof Bodega language sql stable as $$
    select * from Bodega order by IdBodega
$$;

-- An id of 0 or a null name matches every warehouse; Estado is always sent and filters.
create function paConsultarBodega(IdBodega integer, Nombre varchar, Estado smallint) returns setof Bodega language sql stable as $$
    select * from Bodega b
    where (coalesce(paConsultarBodega.IdBodega, 0) = 0 or b.IdBodega = paConsultarBodega.IdBodega)
      and (paConsultarBodega.Nombre is null or b.Nombre like '%' || paConsultarBodega.Nombre || '%')
      and (paConsultarBodega.Estado is null or b.Estado = paConsultarBodega.Estado)
    order by b.IdBodega
$$;
