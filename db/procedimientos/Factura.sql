-- Invoices. Insertar, Modificar and the reads are T-SQL text in FacturaAccesoDatos; only deleting
-- and the search by every field go through procedures. paEliminarFactura returns how many rows it
-- deleted. In paConsultarFactura a null filter matches every row, and so does a value the entity
-- always carries when left at its default, as an id of 0 would: the date 0001-01-01 (it comes as
-- -infinity) and an amount of 0. Observaciones matches any part of the text, the codes and states
-- match exactly and the date matches the day.
create function paEliminarFactura(IdFactura integer) returns integer language sql as $$
    with filas as (delete from Factura f where f.IdFactura = paEliminarFactura.IdFactura returning 1)
    select count(*)::integer from filas
$$;

create function paConsultarFactura(IdFactura integer, IdCliente integer, IdCaja integer, Numero integer,
    TipoComprobanteElectronico varchar, NumeroComprobanteElectronico varchar, Clave varchar,
    FechaRegistro timestamp, ModoPago varchar, SubTotal numeric, DescuentoPorcentaje numeric,
    DescuentoMonto numeric, TotalImpuestos numeric, Total numeric, Vuelto numeric, Estado varchar,
    EstadoHacienda varchar, PedienteEnviarHacienda smallint, Observaciones varchar)
    returns setof Factura language sql stable as $$
    select * from Factura f
    where (paConsultarFactura.IdFactura is null or f.IdFactura = paConsultarFactura.IdFactura)
      and (paConsultarFactura.IdCliente is null or f.IdCliente = paConsultarFactura.IdCliente)
      and (paConsultarFactura.IdCaja is null or f.IdCaja = paConsultarFactura.IdCaja)
      and (paConsultarFactura.Numero is null or f.Numero = paConsultarFactura.Numero)
      and (paConsultarFactura.TipoComprobanteElectronico is null or f.TipoComprobanteElectronico = paConsultarFactura.TipoComprobanteElectronico)
      and (paConsultarFactura.NumeroComprobanteElectronico is null or f.NumeroComprobanteElectronico = paConsultarFactura.NumeroComprobanteElectronico)
      and (paConsultarFactura.Clave is null or f.Clave = paConsultarFactura.Clave)
      and (paConsultarFactura.FechaRegistro is null or paConsultarFactura.FechaRegistro <= '0001-01-01'
           or f.FechaRegistro::date = paConsultarFactura.FechaRegistro::date)
      and (paConsultarFactura.ModoPago is null or f.ModoPago = paConsultarFactura.ModoPago)
      and (coalesce(paConsultarFactura.SubTotal, 0) = 0 or f.SubTotal = paConsultarFactura.SubTotal)
      and (coalesce(paConsultarFactura.DescuentoPorcentaje, 0) = 0 or f.DescuentoPorcentaje = paConsultarFactura.DescuentoPorcentaje)
      and (coalesce(paConsultarFactura.DescuentoMonto, 0) = 0 or f.DescuentoMonto = paConsultarFactura.DescuentoMonto)
      and (coalesce(paConsultarFactura.TotalImpuestos, 0) = 0 or f.TotalImpuestos = paConsultarFactura.TotalImpuestos)
      and (coalesce(paConsultarFactura.Total, 0) = 0 or f.Total = paConsultarFactura.Total)
      and (coalesce(paConsultarFactura.Vuelto, 0) = 0 or f.Vuelto = paConsultarFactura.Vuelto)
      and (paConsultarFactura.Estado is null or f.Estado = paConsultarFactura.Estado)
      and (paConsultarFactura.EstadoHacienda is null or f.EstadoHacienda = paConsultarFactura.EstadoHacienda)
      and (paConsultarFactura.PedienteEnviarHacienda is null or f.PedienteEnviarHacienda = paConsultarFactura.PedienteEnviarHacienda)
      and (paConsultarFactura.Observaciones is null or f.Observaciones like '%' || paConsultarFactura.Observaciones || '%')
    order by f.IdFactura
$$;
