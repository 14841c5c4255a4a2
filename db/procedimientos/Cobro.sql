-- Collections. Insertar, Modificar and Eliminar return how many rows they changed. In the searches
-- a null filter, or an id of 0, matches every row; Login and Estado match exactly and the customer's
-- name any part of it.
create function paInsertarCobro(IdCobro integer, Login varchar, IdCliente integer, IdCaja integer,
                                FechaRegistro timestamp, Monto numeric, Vuelto numeric, Estado varchar)
    returns integer language sql as $$
    with filas as (insert into Cobro (IdCobro, Login, IdCliente, IdCaja, FechaRegistro, Monto, Vuelto, Estado)
                   values (IdCobro, Login, IdCliente, IdCaja, FechaRegistro, Monto, Vuelto, Estado) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarCobro(IdCobro integer, Login varchar, IdCliente integer, IdCaja integer,
                                 FechaRegistro timestamp, Monto numeric, Vuelto numeric, Estado varchar)
    returns integer language sql as $$
    with filas as (update Cobro c
                   set Login = paModificarCobro.Login,
                       IdCliente = paModificarCobro.IdCliente,
                       IdCaja = paModificarCobro.IdCaja,
                       FechaRegistro = paModificarCobro.FechaRegistro,
                       Monto = paModificarCobro.Monto,
                       Vuelto = paModificarCobro.Vuelto,
                       Estado = paModificarCobro.Estado
                   where c.IdCobro = paModificarCobro.IdCobro returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCobro(IdCobro integer) returns integer language sql as $$
    with filas as (delete from Cobro c where c.IdCobro = paEliminarCobro.IdCobro returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCobro(IdCobro integer) returns setof Cobro language sql stable as $$
    select * from Cobro c where c.IdCobro = paObtenerCobro.IdCobro
$$;

create function paObtenerTodosCobro() returns setof Cobro language sql stable as $$
    select * from Cobro order by IdCobro
$$;

create function paConsultarCobro(IdCobro integer, Login varchar, IdCliente integer, IdCaja integer,
                                 FechaRegistro timestamp, Monto numeric, Vuelto numeric, Estado varchar)
    returns setof Cobro language sql stable as $$
    select * from Cobro c
    where (coalesce(paConsultarCobro.IdCobro, 0) = 0 or c.IdCobro = paConsultarCobro.IdCobro)
      and (paConsultarCobro.Login is null or c.Login = paConsultarCobro.Login)
      and (coalesce(paConsultarCobro.IdCliente, 0) = 0 or c.IdCliente = paConsultarCobro.IdCliente)
      and (coalesce(paConsultarCobro.IdCaja, 0) = 0 or c.IdCaja = paConsultarCobro.IdCaja)
      and (paConsultarCobro.FechaRegistro is null or c.FechaRegistro = paConsultarCobro.FechaRegistro)
      and (paConsultarCobro.Monto is null or c.Monto = paConsultarCobro.Monto)
      and (paConsultarCobro.Vuelto is null or c.Vuelto = paConsultarCobro.Vuelto)
      and (paConsultarCobro.Estado is null or c.Estado = paConsultarCobro.Estado)
    order by c.IdCobro
$$;

-- The same search by customer name instead of date and amounts, each collection with its customer's name.
create function paConsultarCobroConDetalle(IdCobro integer, Login varchar, IdCliente integer, IdCaja integer,
                                           NombreCliente varchar, Estado varchar)
    returns table (IdCobro integer, Login varchar, IdCliente integer, IdCaja integer, FechaRegistro timestamp,
                   Monto numeric, Vuelto numeric, Estado varchar, NombreCliente varchar) language sql stable as $$
    select c.IdCobro, c.Login, c.IdCliente, c.IdCaja, c.FechaRegistro, c.Monto, c.Vuelto, c.Estado, cl.Nombre
    from Cobro c
    left join Cliente cl on cl.IdCliente = c.IdCliente
    where (coalesce(paConsultarCobroConDetalle.IdCobro, 0) = 0 or c.IdCobro = paConsultarCobroConDetalle.IdCobro)
      and (paConsultarCobroConDetalle.Login is null or c.Login = paConsultarCobroConDetalle.Login)
      and (coalesce(paConsultarCobroConDetalle.IdCliente, 0) = 0 or c.IdCliente = paConsultarCobroConDetalle.IdCliente)
      and (coalesce(paConsultarCobroConDetalle.IdCaja, 0) = 0 or c.IdCaja = paConsultarCobroConDetalle.IdCaja)
      and (paConsultarCobroConDetalle.NombreCliente is null
           or cl.Nombre like '%' || paConsultarCobroConDetalle.NombreCliente || '%')
      and (paConsultarCobroConDetalle.Estado is null or c.Estado = paConsultarCobroConDetalle.Estado)
    order by c.IdCobro
$$;
