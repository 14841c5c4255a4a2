-- Profile permissions per screen: the class reads and writes them by T-SQL text but for these two.
-- Eliminar removes the user's rows of that profile; a null profile matches all of the user's rows.
create function paEliminarUsuarioPerfil(Login varchar, IdPerfil integer) returns integer language sql as $$
    with filas as (delete from UsuarioPerfil up
                   where up.Login = paEliminarUsuarioPerfil.Login
                     and (paEliminarUsuarioPerfil.IdPerfil is null or up.IdPerfil = paEliminarUsuarioPerfil.IdPerfil)
                   returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerTodosUsuarioPerfil() returns setof UsuarioPerfil language sql stable as $$
    select * from UsuarioPerfil order by Login, CodPantalla
$$;
