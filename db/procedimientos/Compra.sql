-- Purchases. CompraAccesoDatos inserts, changes and reads them by its own T-SQL; the deletion and
-- the search are procedures. In paConsultarCompra a filter left out matches every row: a null, or
-- the value an unset member of the entity carries (an id or amount of 0, DateTime.MinValue, which
-- arrives as -infinity); the date matches the day, the payment mode exactly.
create function paEliminarCompra(IdCompra integer) returns integer language sql as $$
    with filas as (delete from Compra c where c.IdCompra = paEliminarCompra.IdCompra returning 1)
    select count(*)::integer from filas
$$;

create function paConsultarCompra(IdCompra integer, IdProveedor integer, FechaRegistro timestamp, ModoPago varchar,
                                  SubTotal numeric, Descuento numeric, Impuestos numeric, Total numeric)
    returns setof Compra language sql stable as $$
    select * from Compra c
    where (coalesce(paConsultarCompra.IdCompra, 0) = 0 or c.IdCompra = paConsultarCompra.IdCompra)
      and (coalesce(paConsultarCompra.IdProveedor, 0) = 0 or c.IdProveedor = paConsultarCompra.IdProveedor)
      and (coalesce(paConsultarCompra.FechaRegistro, '-infinity') <= '0001-01-01'
           or c.FechaRegistro::date = paConsultarCompra.FechaRegistro::date)
      and (paConsultarCompra.ModoPago is null or c.ModoPago = paConsultarCompra.ModoPago)
      and (coalesce(paConsultarCompra.SubTotal, 0) = 0 or c.SubTotal = paConsultarCompra.SubTotal)
      and (coalesce(paConsultarCompra.Descuento, 0) = 0 or c.Descuento = paConsultarCompra.Descuento)
      and (coalesce(paConsultarCompra.Impuestos, 0) = 0 or c.Impuestos = paConsultarCompra.Impuestos)
      and (coalesce(paConsultarCompra.Total, 0) = 0 or c.Total = paConsultarCompra.Total)
    order by c.IdCompra
$$;
