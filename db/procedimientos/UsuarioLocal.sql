-- Users of each premises, keyed by IdLocal and Login. The Insertar, Modificar and Eliminar
-- procedures return how many rows they changed.
create function paInsertarUsuarioLocal(IdLocal integer, Login varchar, Estado smallint) returns integer language sql as $$
    with filas as (insert into UsuarioLocal (IdLocal, Login, Estado) values (IdLocal, Login, Estado) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarUsuarioLocal(IdLocal integer, Login varchar, Estado smallint) returns integer language sql as $$
    with filas as (update UsuarioLocal ul set Estado = paModificarUsuarioLocal.Estado
                   where ul.IdLocal = paModificarUsuarioLocal.IdLocal and ul.Login = paModificarUsuarioLocal.Login returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarUsuarioLocal(IdLocal integer, Login varchar) returns integer language sql as $$
    with filas as (delete from UsuarioLocal ul
                   where ul.IdLocal = paEliminarUsuarioLocal.IdLocal and ul.Login = paEliminarUsuarioLocal.Login returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerUsuarioLocal(IdLocal integer, Login varchar) returns setof UsuarioLocal language sql stable as $$
    select * from UsuarioLocal ul where ul.IdLocal = paObtenerUsuarioLocal.IdLocal and ul.Login = paObtenerUsuarioLocal.Login
$$;

create function paObtenerTodosUsuarioLocal() returns setof UsuarioLocal language sql stable as $$
    select * from UsuarioLocal order by IdLocal, Login
$$;

-- An IdLocal of 0 or a null Login matches every row; Estado always carries a value and filters.
create function paConsultarUsuarioLocal(IdLocal integer, Login varchar, Estado smallint) returns setof UsuarioLocal language sql stable as $$
    select * from UsuarioLocal ul
    where (coalesce(paConsultarUsuarioLocal.IdLocal, 0) = 0 or ul.IdLocal = paConsultarUsuarioLocal.IdLocal)
      and (paConsultarUsuarioLocal.Login is null or ul.Login = paConsultarUsuarioLocal.Login)
      and (paConsultarUsuarioLocal.Estado is null or ul.Estado = paConsultarUsuarioLocal.Estado)
    order by ul.IdLocal, ul.Login
$$;
