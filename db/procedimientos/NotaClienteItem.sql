-- Lines of customer credit and debit notes, keyed by the note and the item (column Item).
-- NotaClienteItemAccesoDatos inserts and searches them by its own T-SQL. paModificar changes only
-- what its caller sends (the warehouse and the amounts); paModificar and paEliminar return how many
-- rows they changed.
create function paModificarNotaClienteItem(IdNotaCliente integer, Item integer, IdBodega integer, Cantidad numeric,
                                           PrecioConImpuesto numeric, PrecioSinImpuesto numeric, DescuentoPorcentaje numeric,
                                           DescuentoMonto numeric, ImpuestoPorcentaje numeric, TotalImpuestos numeric,
                                           SubTotal numeric, Total numeric) returns integer language sql as $$
    with filas as (update NotaClienteItem n
                   set IdBodega = paModificarNotaClienteItem.IdBodega, Cantidad = paModificarNotaClienteItem.Cantidad,
                       PrecioConImpuesto = paModificarNotaClienteItem.PrecioConImpuesto,
                       PrecioSinImpuesto = paModificarNotaClienteItem.PrecioSinImpuesto,
                       DescuentoPorcentaje = paModificarNotaClienteItem.DescuentoPorcentaje,
                       DescuentoMonto = paModificarNotaClienteItem.DescuentoMonto,
                       ImpuestoPorcentaje = paModificarNotaClienteItem.ImpuestoPorcentaje,
                       TotalImpuestos = paModificarNotaClienteItem.TotalImpuestos,
                       SubTotal = paModificarNotaClienteItem.SubTotal, Total = paModificarNotaClienteItem.Total
                   where n.IdNotaCliente = paModificarNotaClienteItem.IdNotaCliente and n.Item = paModificarNotaClienteItem.Item
                   returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarNotaClienteItem(IdNotaCliente integer, Item integer) returns integer language sql as $$
    with filas as (delete from NotaClienteItem n
                   where n.IdNotaCliente = paEliminarNotaClienteItem.IdNotaCliente and n.Item = paEliminarNotaClienteItem.Item
                   returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerNotaClienteItem(IdNotaCliente integer, Item integer) returns setof NotaClienteItem language sql stable as $$
    select * from NotaClienteItem n
    where n.IdNotaCliente = paObtenerNotaClienteItem.IdNotaCliente and n.Item = paObtenerNotaClienteItem.Item
$$;

create function paObtenerTodosNotaClienteItem() returns setof NotaClienteItem language sql stable as $$
    select * from NotaClienteItem order by IdNotaCliente, Item
$$;
