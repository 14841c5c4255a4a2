-- Payments of an invoice, one row per means of payment. Inserting is T-SQL text in
-- FacturaMedioPagoAccesoDatos. The Modificar and Eliminar procedures return how many rows they
-- changed; in paConsultar a null filter, or an id of 0, matches every row, the means of payment
-- and the numbers match exactly.
create function paModificarFacturaMedioPago(IdFacturaMedioPago integer, IdFactura integer, IdMedioPago varchar,
    Monto numeric, Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (update FacturaMedioPago m
                   set IdFactura = paModificarFacturaMedioPago.IdFactura,
                       IdMedioPago = paModificarFacturaMedioPago.IdMedioPago,
                       Monto = paModificarFacturaMedioPago.Monto,
                       Ultimos4Digitos = paModificarFacturaMedioPago.Ultimos4Digitos,
                       Comprobante = paModificarFacturaMedioPago.Comprobante,
                       NumeroCheque = paModificarFacturaMedioPago.NumeroCheque
                   where m.IdFacturaMedioPago = paModificarFacturaMedioPago.IdFacturaMedioPago
                   returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarFacturaMedioPago(IdFacturaMedioPago integer) returns integer language sql as $$
    with filas as (delete from FacturaMedioPago m
                   where m.IdFacturaMedioPago = paEliminarFacturaMedioPago.IdFacturaMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerFacturaMedioPago(IdFacturaMedioPago integer) returns setof FacturaMedioPago language sql stable as $$
    select * from FacturaMedioPago m where m.IdFacturaMedioPago = paObtenerFacturaMedioPago.IdFacturaMedioPago
$$;

create function paObtenerTodosFacturaMedioPago() returns setof FacturaMedioPago language sql stable as $$
    select * from FacturaMedioPago order by IdFacturaMedioPago
$$;

create function paConsultarFacturaMedioPago(IdFacturaMedioPago integer, IdFactura integer, IdMedioPago varchar,
    Monto numeric, Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns setof FacturaMedioPago language sql stable as $$
    select * from FacturaMedioPago m
    where (coalesce(paConsultarFacturaMedioPago.IdFacturaMedioPago, 0) = 0 or m.IdFacturaMedioPago = paConsultarFacturaMedioPago.IdFacturaMedioPago)
      and (coalesce(paConsultarFacturaMedioPago.IdFactura, 0) = 0 or m.IdFactura = paConsultarFacturaMedioPago.IdFactura)
      and (paConsultarFacturaMedioPago.IdMedioPago is null or m.IdMedioPago = paConsultarFacturaMedioPago.IdMedioPago)
      and (paConsultarFacturaMedioPago.Monto is null or m.Monto = paConsultarFacturaMedioPago.Monto)
      and (paConsultarFacturaMedioPago.Ultimos4Digitos is null or m.Ultimos4Digitos = paConsultarFacturaMedioPago.Ultimos4Digitos)
      and (paConsultarFacturaMedioPago.Comprobante is null or m.Comprobante = paConsultarFacturaMedioPago.Comprobante)
      and (paConsultarFacturaMedioPago.NumeroCheque is null or m.NumeroCheque = paConsultarFacturaMedioPago.NumeroCheque)
    order by m.IdFacturaMedioPago
$$;
