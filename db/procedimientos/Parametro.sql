-- System settings. The Insertar, Modificar and Eliminar procedures return how many rows they
-- changed; in paConsultar a null filter, or an id of 0, matches every row, the type matches
-- exactly and the value matches any part.
create function paInsertarParametro(IdParametro integer, TipoParametro char, Valor varchar) returns integer language sql as $$
    with filas as (insert into Parametro (IdParametro, TipoParametro, Valor) values (IdParametro, TipoParametro, Valor) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarParametro(IdParametro integer, TipoParametro char, Valor varchar) returns integer language sql as $$
    with filas as (update Parametro p set TipoParametro = paModificarParametro.TipoParametro, Valor = paModificarParametro.Valor
                   where p.IdParametro = paModificarParametro.IdParametro returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarParametro(IdParametro integer) returns integer language sql as $$
    with filas as (delete from Parametro p where p.IdParametro = paEliminarParametro.IdParametro returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerParametro(IdParametro integer) returns setof Parametro language sql stable as $$
    select * from Parametro p where p.IdParametro = paObtenerParametro.IdParametro
$$;

create function paObtenerTodosParametro() returns setof Parametro language sql stable as $$
    select * from Parametro order by IdParametro
$$;

create function paConsultarParametro(IdParametro integer, TipoParametro char, Valor varchar) returns setof Parametro language sql stable as $$
    select * from Parametro p
    where (coalesce(paConsultarParametro.IdParametro, 0) = 0 or p.IdParametro = paConsultarParametro.IdParametro)
      and (paConsultarParametro.TipoParametro is null or p.TipoParametro = paConsultarParametro.TipoParametro)
      and (paConsultarParametro.Valor is null or p.Valor like '%' || paConsultarParametro.Valor || '%')
    order by p.IdParametro
$$;
