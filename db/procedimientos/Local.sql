-- Premises: the class reads and writes them by T-SQL text but for these three.
create function paEliminarLocal(IdLocal integer) returns integer language sql as $$
    with filas as (delete from Local l where l.IdLocal = paEliminarLocal.IdLocal returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerTodosLocal() returns setof Local language sql stable as $$
    select * from Local order by IdLocal
$$;

-- An id of 0 or a null filter matches every row; texts match any part, EmiteFacturaElectronica
-- (always sent) and TipoFacturacion exactly.
create function paConsultarLocal(IdLocal integer, Nombre varchar, Direccion varchar, Telefono varchar, CorreoElectronico varchar,
                                 EmiteFacturaElectronica smallint, TipoFacturacion varchar) returns setof Local language sql stable as $$
    select * from Local l
    where (coalesce(paConsultarLocal.IdLocal, 0) = 0 or l.IdLocal = paConsultarLocal.IdLocal)
      and (paConsultarLocal.Nombre is null or l.Nombre like '%' || paConsultarLocal.Nombre || '%')
      and (paConsultarLocal.Direccion is null or l.Direccion like '%' || paConsultarLocal.Direccion || '%')
      and (paConsultarLocal.Telefono is null or l.Telefono like '%' || paConsultarLocal.Telefono || '%')
      and (paConsultarLocal.CorreoElectronico is null or l.CorreoElectronico like '%' || paConsultarLocal.CorreoElectronico || '%')
      and (paConsultarLocal.EmiteFacturaElectronica is null or l.EmiteFacturaElectronica = paConsultarLocal.EmiteFacturaElectronica)
      and (paConsultarLocal.TipoFacturacion is null or l.TipoFacturacion = paConsultarLocal.TipoFacturacion)
    order by l.IdLocal
$$;
