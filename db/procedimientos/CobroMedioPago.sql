-- The means of payment of a collection. Obtener and Eliminar take the key under the name the caller
-- sends, IdCuentaPorCobrarMedioPago. In paConsultar a null filter, or an id of 0, matches every row;
-- the means of payment matches exactly, the card digits, voucher and cheque number any part.
create function paInsertarCobroMedioPago(IdCobroMedioPago integer, IdCobro integer, IdMedioPago varchar, FechaPago timestamp,
                                         Monto numeric, Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (insert into CobroMedioPago (IdCobroMedioPago, IdCobro, IdMedioPago, FechaPago, Monto, Ultimos4Digitos,
                                               Comprobante, NumeroCheque)
                   values (IdCobroMedioPago, IdCobro, IdMedioPago, FechaPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque)
                   returning 1)
    select count(*)::integer from filas
$$;

create function paModificarCobroMedioPago(IdCobroMedioPago integer, IdCobro integer, IdMedioPago varchar, FechaPago timestamp,
                                          Monto numeric, Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (update CobroMedioPago c
                   set IdCobro = paModificarCobroMedioPago.IdCobro,
                       IdMedioPago = paModificarCobroMedioPago.IdMedioPago,
                       FechaPago = paModificarCobroMedioPago.FechaPago,
                       Monto = paModificarCobroMedioPago.Monto,
                       Ultimos4Digitos = paModificarCobroMedioPago.Ultimos4Digitos,
                       Comprobante = paModificarCobroMedioPago.Comprobante,
                       NumeroCheque = paModificarCobroMedioPago.NumeroCheque
                   where c.IdCobroMedioPago = paModificarCobroMedioPago.IdCobroMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCobroMedioPago(IdCuentaPorCobrarMedioPago integer) returns integer language sql as $$
    with filas as (delete from CobroMedioPago c where c.IdCobroMedioPago = IdCuentaPorCobrarMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCobroMedioPago(IdCuentaPorCobrarMedioPago integer) returns setof CobroMedioPago language sql stable as $$
    select * from CobroMedioPago c where c.IdCobroMedioPago = IdCuentaPorCobrarMedioPago
$$;

create function paObtenerTodosCobroMedioPago() returns setof CobroMedioPago language sql stable as $$
    select * from CobroMedioPago order by IdCobroMedioPago
$$;

create function paConsultarCobroMedioPago(IdCobroMedioPago integer, IdCobro integer, IdMedioPago varchar, FechaPago timestamp,
                                          Monto numeric, Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns setof CobroMedioPago language sql stable as $$
    select * from CobroMedioPago c
    where (coalesce(paConsultarCobroMedioPago.IdCobroMedioPago, 0) = 0 or c.IdCobroMedioPago = paConsultarCobroMedioPago.IdCobroMedioPago)
      and (coalesce(paConsultarCobroMedioPago.IdCobro, 0) = 0 or c.IdCobro = paConsultarCobroMedioPago.IdCobro)
      and (paConsultarCobroMedioPago.IdMedioPago is null or c.IdMedioPago = paConsultarCobroMedioPago.IdMedioPago)
      and (paConsultarCobroMedioPago.FechaPago is null or c.FechaPago = paConsultarCobroMedioPago.FechaPago)
      and (paConsultarCobroMedioPago.Monto is null or c.Monto = paConsultarCobroMedioPago.Monto)
      and (paConsultarCobroMedioPago.Ultimos4Digitos is null
           or c.Ultimos4Digitos like '%' || paConsultarCobroMedioPago.Ultimos4Digitos || '%')
      and (paConsultarCobroMedioPago.Comprobante is null
           or c.Comprobante like '%' || paConsultarCobroMedioPago.Comprobante || '%')
      and (paConsultarCobroMedioPago.NumeroCheque is null
           or c.NumeroCheque like '%' || paConsultarCobroMedioPago.NumeroCheque || '%')
    order by c.IdCobroMedioPago
$$;
