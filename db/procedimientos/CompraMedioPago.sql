-- The means of payment of a purchase. The Insertar, Modificar and Eliminar procedures return how
-- many rows they changed. In paConsultarCompraMedioPago a filter left out matches every row: a
-- null, or the value an unset member of the entity carries (an id or amount of 0); the means of
-- payment and the card digits, voucher and cheque numbers match exactly.
create function paInsertarCompraMedioPago(IdCompraMedioPago integer, IdCompra integer, IdMedioPago varchar, Monto numeric,
                                          Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (insert into CompraMedioPago (IdCompraMedioPago, IdCompra, IdMedioPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque)
                   values (IdCompraMedioPago, IdCompra, IdMedioPago, Monto, Ultimos4Digitos, Comprobante, NumeroCheque) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarCompraMedioPago(IdCompraMedioPago integer, IdCompra integer, IdMedioPago varchar, Monto numeric,
                                           Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns integer language sql as $$
    with filas as (update CompraMedioPago m
                   set IdCompra = paModificarCompraMedioPago.IdCompra, IdMedioPago = paModificarCompraMedioPago.IdMedioPago,
                       Monto = paModificarCompraMedioPago.Monto, Ultimos4Digitos = paModificarCompraMedioPago.Ultimos4Digitos,
                       Comprobante = paModificarCompraMedioPago.Comprobante, NumeroCheque = paModificarCompraMedioPago.NumeroCheque
                   where m.IdCompraMedioPago = paModificarCompraMedioPago.IdCompraMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCompraMedioPago(IdCompraMedioPago integer) returns integer language sql as $$
    with filas as (delete from CompraMedioPago m where m.IdCompraMedioPago = paEliminarCompraMedioPago.IdCompraMedioPago returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCompraMedioPago(IdCompraMedioPago integer) returns setof CompraMedioPago language sql stable as $$
    select * from CompraMedioPago m where m.IdCompraMedioPago = paObtenerCompraMedioPago.IdCompraMedioPago
$$;

create function paObtenerTodosCompraMedioPago() returns setof CompraMedioPago language sql stable as $$
    select * from CompraMedioPago order by IdCompraMedioPago
$$;

create function paConsultarCompraMedioPago(IdCompraMedioPago integer, IdCompra integer, IdMedioPago varchar, Monto numeric,
                                           Ultimos4Digitos varchar, Comprobante varchar, NumeroCheque varchar)
    returns setof CompraMedioPago language sql stable as $$
    select * from CompraMedioPago m
    where (coalesce(paConsultarCompraMedioPago.IdCompraMedioPago, 0) = 0 or m.IdCompraMedioPago = paConsultarCompraMedioPago.IdCompraMedioPago)
      and (coalesce(paConsultarCompraMedioPago.IdCompra, 0) = 0 or m.IdCompra = paConsultarCompraMedioPago.IdCompra)
      and (paConsultarCompraMedioPago.IdMedioPago is null or m.IdMedioPago = paConsultarCompraMedioPago.IdMedioPago)
      and (coalesce(paConsultarCompraMedioPago.Monto, 0) = 0 or m.Monto = paConsultarCompraMedioPago.Monto)
      and (paConsultarCompraMedioPago.Ultimos4Digitos is null or m.Ultimos4Digitos = paConsultarCompraMedioPago.Ultimos4Digitos)
      and (paConsultarCompraMedioPago.Comprobante is null or m.Comprobante = paConsultarCompraMedioPago.Comprobante)
      and (paConsultarCompraMedioPago.NumeroCheque is null or m.NumeroCheque = paConsultarCompraMedioPago.NumeroCheque)
    order by m.IdCompraMedioPago
$$;
