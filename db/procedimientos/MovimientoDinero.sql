-- Cash put into or taken out of a register. Insertar, Modificar and the lists by invoice are T-SQL
-- text in MovimientoDineroAccesoDatos; paEliminarMovimientoDinero returns how many rows it deleted.
-- The entity's members are plain values, and its caller leaves to these procedures how empty or
-- default values are treated: in the two paConsultar a null filter, as well as an id of 0, a date
-- of 0001-01-01 (DateTime.MinValue, which arrives as -infinity) or an amount of 0 (the values of a
-- member left unset), matches every row; the login, type and state match exactly, the reason and
-- the document any part of them.
create function paEliminarMovimientoDinero(IdMovientoDinero integer) returns integer language sql as $$
    with filas as (delete from MovimientoDinero m
                   where m.IdMovientoDinero = paEliminarMovimientoDinero.IdMovientoDinero returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerMovimientoDinero(IdMovientoDinero integer) returns setof MovimientoDinero language sql stable as $$
    select * from MovimientoDinero m where m.IdMovientoDinero = paObtenerMovimientoDinero.IdMovientoDinero
$$;

create function paConsultarMovimientoDinero(IdMovientoDinero integer, Login varchar, IdCaja integer, FechaRegistro timestamp,
                                            TipoMovimientoDinero varchar, Monto numeric, Motivo varchar, Documento varchar,
                                            Estado varchar)
    returns setof MovimientoDinero language sql stable as $$
    select * from MovimientoDinero m
    where (coalesce(paConsultarMovimientoDinero.IdMovientoDinero, 0) = 0 or m.IdMovientoDinero = paConsultarMovimientoDinero.IdMovientoDinero)
      and (paConsultarMovimientoDinero.Login is null or m.Login = paConsultarMovimientoDinero.Login)
      and (coalesce(paConsultarMovimientoDinero.IdCaja, 0) = 0 or m.IdCaja = paConsultarMovimientoDinero.IdCaja)
      and (coalesce(paConsultarMovimientoDinero.FechaRegistro, '-infinity') <= '0001-01-01'
           or m.FechaRegistro = paConsultarMovimientoDinero.FechaRegistro)
      and (paConsultarMovimientoDinero.TipoMovimientoDinero is null or m.TipoMovimientoDinero = paConsultarMovimientoDinero.TipoMovimientoDinero)
      and (coalesce(paConsultarMovimientoDinero.Monto, 0) = 0 or m.Monto = paConsultarMovimientoDinero.Monto)
      and (paConsultarMovimientoDinero.Motivo is null or m.Motivo like '%' || paConsultarMovimientoDinero.Motivo || '%')
      and (paConsultarMovimientoDinero.Documento is null or m.Documento like '%' || paConsultarMovimientoDinero.Documento || '%')
      and (paConsultarMovimientoDinero.Estado is null or m.Estado = paConsultarMovimientoDinero.Estado)
    order by m.IdMovientoDinero
$$;

-- The same search without date and amount, each movement with the name of the user who made it.
create function paConsultarMovimientoDineroConDetalle(IdMovientoDinero integer, Login varchar, IdCaja integer,
                                                      TipoMovimientoDinero varchar, Motivo varchar, Documento varchar,
                                                      Estado varchar)
    returns table (IdMovientoDinero integer, Login varchar, IdCaja integer, FechaRegistro timestamp,
                   TipoMovimientoDinero varchar, Monto numeric, Motivo varchar, Documento varchar, Estado varchar,
                   SubTipo varchar, IdFactura integer, NombreUsuario varchar) language sql stable as $$
    select m.IdMovientoDinero, m.Login, m.IdCaja, m.FechaRegistro, m.TipoMovimientoDinero, m.Monto, m.Motivo,
           m.Documento, m.Estado, m.SubTipo, m.IdFactura, u.Nombre
    from MovimientoDinero m
    left join Usuario u on u.Login = m.Login
    where (coalesce(paConsultarMovimientoDineroConDetalle.IdMovientoDinero, 0) = 0
           or m.IdMovientoDinero = paConsultarMovimientoDineroConDetalle.IdMovientoDinero)
      and (paConsultarMovimientoDineroConDetalle.Login is null or m.Login = paConsultarMovimientoDineroConDetalle.Login)
      and (coalesce(paConsultarMovimientoDineroConDetalle.IdCaja, 0) = 0 or m.IdCaja = paConsultarMovimientoDineroConDetalle.IdCaja)
      and (paConsultarMovimientoDineroConDetalle.TipoMovimientoDinero is null
           or m.TipoMovimientoDinero = paConsultarMovimientoDineroConDetalle.TipoMovimientoDinero)
      and (paConsultarMovimientoDineroConDetalle.Motivo is null or m.Motivo like '%' || paConsultarMovimientoDineroConDetalle.Motivo || '%')
      and (paConsultarMovimientoDineroConDetalle.Documento is null
           or m.Documento like '%' || paConsultarMovimientoDineroConDetalle.Documento || '%')
      and (paConsultarMovimientoDineroConDetalle.Estado is null or m.Estado = paConsultarMovimientoDineroConDetalle.Estado)
    order by m.IdMovientoDinero
$$;
