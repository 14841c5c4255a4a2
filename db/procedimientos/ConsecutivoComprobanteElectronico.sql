-- The running numbers of the electronic vouchers, keyed by premises, terminal and voucher type.
-- Insertar, Modificar and Eliminar return how many rows they changed (a second Insertar of a key
-- fails on the table's key); in paConsultar a null or 0 filter matches every row.
create function paInsertarConsecutivoComprobanteElectronico(IdLocal integer, IdTerminal integer, TipoComprobante integer,
        Consecutivo integer) returns integer language sql as $$
    with filas as (insert into ConsecutivoComprobanteElectronico (IdLocal, IdTerminal, TipoComprobante, Consecutivo)
                   values (IdLocal, IdTerminal, TipoComprobante, Consecutivo) returning 1)
    select count(*)::integer from filas
$$;

create function paModificarConsecutivoComprobanteElectronico(IdLocal integer, IdTerminal integer, TipoComprobante integer,
        Consecutivo integer) returns integer language sql as $$
    with filas as (update ConsecutivoComprobanteElectronico c set Consecutivo = paModificarConsecutivoComprobanteElectronico.Consecutivo
                   where c.IdLocal = paModificarConsecutivoComprobanteElectronico.IdLocal
                     and c.IdTerminal = paModificarConsecutivoComprobanteElectronico.IdTerminal
                     and c.TipoComprobante = paModificarConsecutivoComprobanteElectronico.TipoComprobante returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarConsecutivoComprobanteElectronico(IdLocal integer, IdTerminal integer, TipoComprobante integer)
        returns integer language sql as $$
    with filas as (delete from ConsecutivoComprobanteElectronico c
                   where c.IdLocal = paEliminarConsecutivoComprobanteElectronico.IdLocal
                     and c.IdTerminal = paEliminarConsecutivoComprobanteElectronico.IdTerminal
                     and c.TipoComprobante = paEliminarConsecutivoComprobanteElectronico.TipoComprobante returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerConsecutivoComprobanteElectronico(IdLocal integer, IdTerminal integer, TipoComprobante integer)
        returns setof ConsecutivoComprobanteElectronico language sql stable as $$
    select * from ConsecutivoComprobanteElectronico c
    where c.IdLocal = paObtenerConsecutivoComprobanteElectronico.IdLocal
      and c.IdTerminal = paObtenerConsecutivoComprobanteElectronico.IdTerminal
      and c.TipoComprobante = paObtenerConsecutivoComprobanteElectronico.TipoComprobante
$$;

create function paObtenerTodosConsecutivoComprobanteElectronico() returns setof ConsecutivoComprobanteElectronico language sql stable as $$
    select * from ConsecutivoComprobanteElectronico order by IdLocal, IdTerminal, TipoComprobante
$$;

create function paConsultarConsecutivoComprobanteElectronico(IdLocal integer, IdTerminal integer, TipoComprobante integer,
        Consecutivo integer) returns setof ConsecutivoComprobanteElectronico language sql stable as $$
    select * from ConsecutivoComprobanteElectronico c
    where (coalesce(paConsultarConsecutivoComprobanteElectronico.IdLocal, 0) = 0
           or c.IdLocal = paConsultarConsecutivoComprobanteElectronico.IdLocal)
      and (coalesce(paConsultarConsecutivoComprobanteElectronico.IdTerminal, 0) = 0
           or c.IdTerminal = paConsultarConsecutivoComprobanteElectronico.IdTerminal)
      and (coalesce(paConsultarConsecutivoComprobanteElectronico.TipoComprobante, 0) = 0
           or c.TipoComprobante = paConsultarConsecutivoComprobanteElectronico.TipoComprobante)
      and (coalesce(paConsultarConsecutivoComprobanteElectronico.Consecutivo, 0) = 0
           or c.Consecutivo = paConsultarConsecutivoComprobanteElectronico.Consecutivo)
    order by c.IdLocal, c.IdTerminal, c.TipoComprobante
$$;
