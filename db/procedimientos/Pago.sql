-- Payments to suppliers. PagoAccesoDatos inserts them and searches them with their supplier by its
-- own T-SQL; the change (which leaves Estado as it is), the deletion, the reads and the plain
-- search are procedures. Modificar and Eliminar return how many rows they changed.
-- In paConsultarPago a null filter matches every row, as do the values unset plain members of the
-- entity carry (an account payable or amount of 0, DateTime.MinValue, which arrives as -infinity);
-- the account payable matches the payments applied to it (PagoCuentaPorPagar), the date the day.
create function paModificarPago(IdPago integer, Login varchar, IdProveedor integer, IdCaja integer,
                                FechaRegistro timestamp, Monto numeric, Vuelto numeric)
    returns integer language sql as $$
    with filas as (update Pago p
                   set Login = paModificarPago.Login, IdProveedor = paModificarPago.IdProveedor, IdCaja = paModificarPago.IdCaja,
                       FechaRegistro = paModificarPago.FechaRegistro, Monto = paModificarPago.Monto, Vuelto = paModificarPago.Vuelto
                   where p.IdPago = paModificarPago.IdPago returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarPago(IdPago integer) returns integer language sql as $$
    with filas as (delete from Pago p where p.IdPago = paEliminarPago.IdPago returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerPago(IdPago integer) returns setof Pago language sql stable as $$
    select * from Pago p where p.IdPago = paObtenerPago.IdPago
$$;

create function paObtenerTodosPago() returns setof Pago language sql stable as $$
    select * from Pago order by IdPago
$$;

create function paConsultarPago(IdPago integer, IdCuentaPorPagar integer, IdProveedor integer, IdCaja integer,
                                FechaRegistro timestamp, Monto numeric, Vuelto numeric)
    returns setof Pago language sql stable as $$
    select * from Pago p
    where (paConsultarPago.IdPago is null or p.IdPago = paConsultarPago.IdPago)
      and (coalesce(paConsultarPago.IdCuentaPorPagar, 0) = 0
           or exists (select 1 from PagoCuentaPorPagar pc
                      where pc.IdPago = p.IdPago and pc.IdCuentaPorPagar = paConsultarPago.IdCuentaPorPagar))
      and (paConsultarPago.IdProveedor is null or p.IdProveedor = paConsultarPago.IdProveedor)
      and (paConsultarPago.IdCaja is null or p.IdCaja = paConsultarPago.IdCaja)
      and (coalesce(paConsultarPago.FechaRegistro, '-infinity') <= '0001-01-01'
           or p.FechaRegistro::date = paConsultarPago.FechaRegistro::date)
      and (coalesce(paConsultarPago.Monto, 0) = 0 or p.Monto = paConsultarPago.Monto)
      and (coalesce(paConsultarPago.Vuelto, 0) = 0 or p.Vuelto = paConsultarPago.Vuelto)
    order by p.IdPago
$$;
