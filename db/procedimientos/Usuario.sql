-- Users: the class reads and writes them by T-SQL text but for these two.
create function paEliminarUsuario(Login varchar) returns integer language sql as $$
    with filas as (delete from Usuario u where u.Login = paEliminarUsuario.Login returning 1)
    select count(*)::integer from filas
$$;

-- A null filter matches every user; Login and Password match exactly, the name any part of it.
create function paConsultarUsuario(Login varchar, Password varchar, Nombre varchar) returns setof Usuario language sql stable as $$
    select * from Usuario u
    where (paConsultarUsuario.Login is null or u.Login = paConsultarUsuario.Login)
      and (paConsultarUsuario.Password is null or u.Password = paConsultarUsuario.Password)
      and (paConsultarUsuario.Nombre is null or u.Nombre like '%' || paConsultarUsuario.Nombre || '%')
    order by u.Login
$$;
