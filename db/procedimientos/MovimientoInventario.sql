-- Inventory movements (headers). paModificar changes every column but IdProveedor, which the caller
-- does not send; paEliminar deletes the header alone. In paConsultar a null filter, or an id of 0,
-- matches every row; the type, reason, login and date match exactly, the justification any part.
create function paModificarMovimientoInventario(IdMovimientoInventario integer, TipoMovimiento varchar, TipoMotivo varchar,
    Login varchar, FechaRegistro timestamp, Justificacion varchar) returns integer language sql as $$
    with filas as (update MovimientoInventario m
                   set TipoMovimiento = paModificarMovimientoInventario.TipoMovimiento,
                       TipoMotivo = paModificarMovimientoInventario.TipoMotivo,
                       Login = paModificarMovimientoInventario.Login,
                       FechaRegistro = paModificarMovimientoInventario.FechaRegistro,
                       Justificacion = paModificarMovimientoInventario.Justificacion
                   where m.IdMovimientoInventario = paModificarMovimientoInventario.IdMovimientoInventario returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarMovimientoInventario(IdMovimientoInventario integer) returns integer language sql as $$
    with filas as (delete from MovimientoInventario m
                   where m.IdMovimientoInventario = paEliminarMovimientoInventario.IdMovimientoInventario returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerMovimientoInventario(IdMovimientoInventario integer) returns setof MovimientoInventario language sql stable as $$
    select * from MovimientoInventario m where m.IdMovimientoInventario = paObtenerMovimientoInventario.IdMovimientoInventario
$$;

create function paConsultarMovimientoInventario(IdMovimientoInventario integer, TipoMovimiento varchar, TipoMotivo varchar,
    Login varchar, FechaRegistro timestamp, Justificacion varchar) returns setof MovimientoInventario language sql stable as $$
    select * from MovimientoInventario m
    where (coalesce(paConsultarMovimientoInventario.IdMovimientoInventario, 0) = 0
           or m.IdMovimientoInventario = paConsultarMovimientoInventario.IdMovimientoInventario)
      and (paConsultarMovimientoInventario.TipoMovimiento is null or m.TipoMovimiento = paConsultarMovimientoInventario.TipoMovimiento)
      and (paConsultarMovimientoInventario.TipoMotivo is null or m.TipoMotivo = paConsultarMovimientoInventario.TipoMotivo)
      and (paConsultarMovimientoInventario.Login is null or m.Login = paConsultarMovimientoInventario.Login)
      and (paConsultarMovimientoInventario.FechaRegistro is null or m.FechaRegistro = paConsultarMovimientoInventario.FechaRegistro)
      and (paConsultarMovimientoInventario.Justificacion is null
           or m.Justificacion like '%' || paConsultarMovimientoInventario.Justificacion || '%')
    order by m.IdMovimientoInventario
$$;
