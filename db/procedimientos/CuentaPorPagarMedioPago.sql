-- The means of payment of an account payable. The Insertar, Modificar and Eliminar procedures
-- return how many rows they changed. In paConsultarCuentaPorPagarMedioPago a filter left out
-- matches every row: a null, or the value an unset member of the entity carries (an id or amount
-- of 0, DateTime.MinValue, which arrives as -infinity); the date matches the day, the means of
-- payment and the card digits, voucher and cheque numbers match exactly.
create function paInsertarCuentaPorPagarMedioPago(IdCuentaPorPagarMedioPago integer, IdCuentaPorPagar integer, IdMedioPago varchar, FechaPago timestamp, Monto numeric,
        Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (insert into CuentaPorPagarMedioPago (IdCuentaPorPagarMedioPago, IdCuentaPorPagar, IdMedioPago, FechaPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque)
                   values (IdCuentaPorPagarMedioPago, IdCuentaPorPagar, IdMedioPago, FechaPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarCuentaPorPagarMedioPago(IdCuentaPorPagarMedioPago integer, IdCuentaPorPagar integer, IdMedioPago varchar, FechaPago timestamp, Monto numeric,
        Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (update CuentaPorPagarMedioPago m
                   set IdCuentaPorPagar = paModificarCuentaPorPagarMedioPago.IdCuentaPorPagar, IdMedioPago = paModificarCuentaPorPagarMedioPago.IdMedioPago,
                       FechaPago = paModificarCuentaPorPagarMedioPago.FechaPago, Monto = paModificarCuentaPorPagarMedioPago.Monto,
                       Ultimos4Digitos = paModificarCuentaPorPagarMedioPago.Ultimos4Digitos, Comprobante = paModificarCuentaPorPagarMedioPago.Comprobante,
                       NumeroCheque = paModificarCuentaPorPagarMedioPago.NumeroCheque
                   where m.IdCuentaPorPagarMedioPago = paModificarCuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCuentaPorPagarMedioPago(IdCuentaPorPagarMedioPago integer) returns integer language sql as $$
    with filas as (delete from CuentaPorPagarMedioPago m where m.IdCuentaPorPagarMedioPago = paEliminarCuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCuentaPorPagarMedioPago(IdCuentaPorPagarMedioPago integer) returns setof CuentaPorPagarMedioPago language sql stable as $$
    select * from CuentaPorPagarMedioPago m where m.IdCuentaPorPagarMedioPago = paObtenerCuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago
$$;

create function paObtenerTodosCuentaPorPagarMedioPago() returns setof CuentaPorPagarMedioPago language sql stable as $$
    select * from CuentaPorPagarMedioPago order by IdCuentaPorPagarMedioPago
$$;

create function paConsultarCuentaPorPagarMedioPago(IdCuentaPorPagarMedioPago integer, IdCuentaPorPagar integer, IdMedioPago varchar, FechaPago timestamp, Monto numeric,
        Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns setof CuentaPorPagarMedioPago language sql stable as $$
    select * from CuentaPorPagarMedioPago m
    where (coalesce(paConsultarCuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago, 0) = 0 or m.IdCuentaPorPagarMedioPago = paConsultarCuentaPorPagarMedioPago.IdCuentaPorPagarMedioPago)
      and (coalesce(paConsultarCuentaPorPagarMedioPago.IdCuentaPorPagar, 0) = 0 or m.IdCuentaPorPagar = paConsultarCuentaPorPagarMedioPago.IdCuentaPorPagar)
      and (paConsultarCuentaPorPagarMedioPago.IdMedioPago is null or m.IdMedioPago = paConsultarCuentaPorPagarMedioPago.IdMedioPago)
      and (coalesce(paConsultarCuentaPorPagarMedioPago.FechaPago, '-infinity') <= '0001-01-01' or m.FechaPago::date = paConsultarCuentaPorPagarMedioPago.FechaPago::date)
      and (coalesce(paConsultarCuentaPorPagarMedioPago.Monto, 0) = 0 or m.Monto = paConsultarCuentaPorPagarMedioPago.Monto)
      and (paConsultarCuentaPorPagarMedioPago.Ultimos4Digitos is null or m.Ultimos4Digitos = paConsultarCuentaPorPagarMedioPago.Ultimos4Digitos)
      and (paConsultarCuentaPorPagarMedioPago.Comprobante is null or m.Comprobante = paConsultarCuentaPorPagarMedioPago.Comprobante)
      and (paConsultarCuentaPorPagarMedioPago.NumeroCheque is null or m.NumeroCheque = paConsultarCuentaPorPagarMedioPago.NumeroCheque)
    order by m.IdCuentaPorPagarMedioPago
$$;
