-- Cash registers. Insertar and Modificar are T-SQL text in CajaAccesoDatos; paEliminarCaja returns
-- how many rows it deleted. In paConsultarCaja a null filter matches every row; the login and the
-- state match exactly, as do the dates and amounts given.
create function paEliminarCaja(IdCaja integer) returns integer language sql as $$
    with filas as (delete from Caja c where c.IdCaja = paEliminarCaja.IdCaja returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCaja(IdCaja integer) returns setof Caja language sql stable as $$
    select * from Caja c where c.IdCaja = paObtenerCaja.IdCaja
$$;

create function paObtenerTodosCaja() returns setof Caja language sql stable as $$
    select * from Caja order by IdCaja
$$;

create function paConsultarCaja(IdCaja integer, IdTerminal integer, Login varchar, FechaApertura timestamp,
                                FechaCierre timestamp, MontoApertura numeric, MontoCierre numeric, Estado varchar)
    returns setof Caja language sql stable as $$
    select * from Caja c
    where (paConsultarCaja.IdCaja is null or c.IdCaja = paConsultarCaja.IdCaja)
      and (paConsultarCaja.IdTerminal is null or c.IdTerminal = paConsultarCaja.IdTerminal)
      and (paConsultarCaja.Login is null or c.Login = paConsultarCaja.Login)
      and (paConsultarCaja.FechaApertura is null or c.FechaApertura = paConsultarCaja.FechaApertura)
      and (paConsultarCaja.FechaCierre is null or c.FechaCierre = paConsultarCaja.FechaCierre)
      and (paConsultarCaja.MontoApertura is null or c.MontoApertura = paConsultarCaja.MontoApertura)
      and (paConsultarCaja.MontoCierre is null or c.MontoCierre = paConsultarCaja.MontoCierre)
      and (paConsultarCaja.Estado is null or c.Estado = paConsultarCaja.Estado)
    order by c.IdCaja
$$;
