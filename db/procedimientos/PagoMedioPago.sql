-- The means of payment of a payment to a supplier. The Insertar, Modificar and Eliminar
-- procedures return how many rows they changed. In paConsultarPagoMedioPago a filter left out
-- matches every row: a null, or the value an unset member of the entity carries (an id or amount
-- of 0, DateTime.MinValue, which arrives as -infinity); the date matches the day, the means of
-- payment and the card digits, voucher and cheque numbers match exactly.
create function paInsertarPagoMedioPago(IdPagoMedioPago integer, IdPago integer, IdMedioPago varchar, FechaPago timestamp, Monto numeric,
        Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (insert into PagoMedioPago (IdPagoMedioPago, IdPago, IdMedioPago, FechaPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque)
                   values (IdPagoMedioPago, IdPago, IdMedioPago, FechaPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarPagoMedioPago(IdPagoMedioPago integer, IdPago integer, IdMedioPago varchar, FechaPago timestamp, Monto numeric,
        Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (update PagoMedioPago m
                   set IdPago = paModificarPagoMedioPago.IdPago, IdMedioPago = paModificarPagoMedioPago.IdMedioPago,
                       FechaPago = paModificarPagoMedioPago.FechaPago, Monto = paModificarPagoMedioPago.Monto,
                       Ultimos4Digitos = paModificarPagoMedioPago.Ultimos4Digitos, Comprobante = paModificarPagoMedioPago.Comprobante,
                       NumeroCheque = paModificarPagoMedioPago.NumeroCheque
                   where m.IdPagoMedioPago = paModificarPagoMedioPago.IdPagoMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarPagoMedioPago(IdPagoMedioPago integer) returns integer language sql as $$
    with filas as (delete from PagoMedioPago m where m.IdPagoMedioPago = paEliminarPagoMedioPago.IdPagoMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerPagoMedioPago(IdPagoMedioPago integer) returns setof PagoMedioPago language sql stable as $$
    select * from PagoMedioPago m where m.IdPagoMedioPago = paObtenerPagoMedioPago.IdPagoMedioPago
$$;

create function paObtenerTodosPagoMedioPago() returns setof PagoMedioPago language sql stable as $$
    select * from PagoMedioPago order by IdPagoMedioPago
$$;

create function paConsultarPagoMedioPago(IdPagoMedioPago integer, IdPago integer, IdMedioPago varchar, FechaPago timestamp, Monto numeric,
        Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns setof PagoMedioPago language sql stable as $$
    select * from PagoMedioPago m
    where (coalesce(paConsultarPagoMedioPago.IdPagoMedioPago, 0) = 0 or m.IdPagoMedioPago = paConsultarPagoMedioPago.IdPagoMedioPago)
      and (coalesce(paConsultarPagoMedioPago.IdPago, 0) = 0 or m.IdPago = paConsultarPagoMedioPago.IdPago)
      and (paConsultarPagoMedioPago.IdMedioPago is null or m.IdMedioPago = paConsultarPagoMedioPago.IdMedioPago)
      and (coalesce(paConsultarPagoMedioPago.FechaPago, '-infinity') <= '0001-01-01' or m.FechaPago::date = paConsultarPagoMedioPago.FechaPago::date)
      and (coalesce(paConsultarPagoMedioPago.Monto, 0) = 0 or m.Monto = paConsultarPagoMedioPago.Monto)
      and (paConsultarPagoMedioPago.Ultimos4Digitos is null or m.Ultimos4Digitos = paConsultarPagoMedioPago.Ultimos4Digitos)
      and (paConsultarPagoMedioPago.Comprobante is null or m.Comprobante = paConsultarPagoMedioPago.Comprobante)
      and (paConsultarPagoMedioPago.NumeroCheque is null or m.NumeroCheque = paConsultarPagoMedioPago.NumeroCheque)
    order by m.IdPagoMedioPago
$$;
