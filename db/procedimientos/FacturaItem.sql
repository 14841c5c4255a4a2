-- Invoice lines. Inserting and the searches are T-SQL text in FacturaItemAccesoDatos; these
-- procedures find, change and delete the lines of an invoice that carry an item. A line has no
-- key of its own here: the same item may be on several lines of one invoice, and then all of them
-- are changed, deleted or returned (in line order). The Modificar and Eliminar procedures return
-- how many rows they changed.
create function paModificarFacturaItem(IdFactura integer, IdItem integer, IdBodega integer, Cantidad numeric,
    PrecioConImpuesto numeric, PrecioSinImpuesto numeric, DescuentoPorcentaje numeric, DescuentoMonto numeric,
    ImpuestoPorcentaje numeric, TotalImpuestos numeric, SubTotal numeric, Total numeric)
    returns integer language sql as $$
    with filas as (update FacturaItem fi
                   set IdBodega = paModificarFacturaItem.IdBodega,
                       Cantidad = paModificarFacturaItem.Cantidad,
                       PrecioConImpuesto = paModificarFacturaItem.PrecioConImpuesto,
                       PrecioSinImpuesto = paModificarFacturaItem.PrecioSinImpuesto,
                       DescuentoPorcentaje = paModificarFacturaItem.DescuentoPorcentaje,
                       DescuentoMonto = paModificarFacturaItem.DescuentoMonto,
                       ImpuestoPorcentaje = paModificarFacturaItem.ImpuestoPorcentaje,
                       TotalImpuestos = paModificarFacturaItem.TotalImpuestos,
                       SubTotal = paModificarFacturaItem.SubTotal,
                       Total = paModificarFacturaItem.Total
                   where fi.IdFactura = paModificarFacturaItem.IdFactura and fi.IdItem = paModificarFacturaItem.IdItem
                   returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarFacturaItem(IdFactura integer, IdItem integer) returns integer language sql as $$
    with filas as (delete from FacturaItem fi
                   where fi.IdFactura = paEliminarFacturaItem.IdFactura and fi.IdItem = paEliminarFacturaItem.IdItem
                   returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerFacturaItem(IdFactura integer, IdItem integer) returns setof FacturaItem language sql stable as $$
    select * from FacturaItem fi
    where fi.IdFactura = paObtenerFacturaItem.IdFactura and fi.IdItem = paObtenerFacturaItem.IdItem
    order by fi.NumeroLinea
$$;

create function paObtenerTodosFacturaItem() returns setof FacturaItem language sql stable as $$
    select * from FacturaItem order by IdFactura, NumeroLinea, IdItem
$$;
