-- Lines of inventory movements. paModificar changes the nine columns the caller sends (not
-- CodigoBarras nor NombreItem). In paConsultar a null filter matches every row; every other value,
-- the lot and unit included, matches exactly.
create function paModificarMovimientoInventarioItem(IdMovimientoInventarioItem integer, IdMovimientoInventario integer,
    IdItem integer, IdBodega integer, Lote varchar, Cantidad numeric, Costo numeric, UnidadMedida varchar,
    FechaVencimiento timestamp) returns integer language sql as $$
    with filas as (update MovimientoInventarioItem m
                   set IdMovimientoInventario = paModificarMovimientoInventarioItem.IdMovimientoInventario,
                       IdItem = paModificarMovimientoInventarioItem.IdItem,
                       IdBodega = paModificarMovimientoInventarioItem.IdBodega,
                       Lote = paModificarMovimientoInventarioItem.Lote,
                       Cantidad = paModificarMovimientoInventarioItem.Cantidad,
                       Costo = paModificarMovimientoInventarioItem.Costo,
                       UnidadMedida = paModificarMovimientoInventarioItem.UnidadMedida,
                       FechaVencimiento = paModificarMovimientoInventarioItem.FechaVencimiento
                   where m.IdMovimientoInventarioItem = paModificarMovimientoInventarioItem.IdMovimientoInventarioItem returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarMovimientoInventarioItem(IdMovimientoInventarioItem integer) returns integer language sql as $$
    with filas as (delete from MovimientoInventarioItem m
                   where m.IdMovimientoInventarioItem = paEliminarMovimientoInventarioItem.IdMovimientoInventarioItem returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerMovimientoInventarioItem(IdMovimientoInventarioItem integer) returns setof MovimientoInventarioItem language sql stable as $$
    select * from MovimientoInventarioItem m
    where m.IdMovimientoInventarioItem = paObtenerMovimientoInventarioItem.IdMovimientoInventarioItem
$$;

create function paObtenerTodosMovimientoInventarioItem() returns setof MovimientoInventarioItem language sql stable as $$
    select * from MovimientoInventarioItem order by IdMovimientoInventarioItem
$$;

create function paConsultarMovimientoInventarioItem(IdMovimientoInventarioItem integer, IdMovimientoInventario integer,
    IdItem integer, IdBodega integer, Lote varchar, Cantidad numeric, Costo numeric, UnidadMedida varchar,
    FechaVencimiento timestamp) returns setof MovimientoInventarioItem language sql stable as $$
    select * from MovimientoInventarioItem m
    where (paConsultarMovimientoInventarioItem.IdMovimientoInventarioItem is null
           or m.IdMovimientoInventarioItem = paConsultarMovimientoInventarioItem.IdMovimientoInventarioItem)
      and (paConsultarMovimientoInventarioItem.IdMovimientoInventario is null
           or m.IdMovimientoInventario = paConsultarMovimientoInventarioItem.IdMovimientoInventario)
      and (paConsultarMovimientoInventarioItem.IdItem is null or m.IdItem = paConsultarMovimientoInventarioItem.IdItem)
      and (paConsultarMovimientoInventarioItem.IdBodega is null or m.IdBodega = paConsultarMovimientoInventarioItem.IdBodega)
      and (paConsultarMovimientoInventarioItem.Lote is null or m.Lote = paConsultarMovimientoInventarioItem.Lote)
      and (paConsultarMovimientoInventarioItem.Cantidad is null or m.Cantidad = paConsultarMovimientoInventarioItem.Cantidad)
      and (paConsultarMovimientoInventarioItem.Costo is null or m.Costo = paConsultarMovimientoInventarioItem.Costo)
      and (paConsultarMovimientoInventarioItem.UnidadMedida is null or m.UnidadMedida = paConsultarMovimientoInventarioItem.UnidadMedida)
      and (paConsultarMovimientoInventarioItem.FechaVencimiento is null
           or m.FechaVencimiento = paConsultarMovimientoInventarioItem.FechaVencimiento)
    order by m.IdMovimientoInventarioItem
$$;
