-- Quotes (proformas); ProformaAccesoDatos writes and reads the rest by its own T-SQL. paEliminar
-- returns how many rows it removed (the lines go by ProformaItemAccesoDatos.EliminarPorIdProforma).
-- In paConsultar a null filter matches every row, and so does a member the entity holds as a plain
-- value at its default (an id, number or amount of 0, an unset date, which arrives as -infinity);
-- the rest match exactly, but Observaciones, which matches any part.
create function paEliminarProforma(IdProforma integer) returns integer language sql as $$
    with filas as (delete from Proforma p where p.IdProforma = paEliminarProforma.IdProforma returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerProforma(IdProforma integer) returns setof Proforma language sql stable as $$
    select * from Proforma p where p.IdProforma = paObtenerProforma.IdProforma
$$;

create function paConsultarProforma(IdProforma integer, Numero integer, FechaRegsitro timestamp, ModoPago varchar,
                                    SubTotal numeric, DescuentoPorcentaje numeric, DescuentoMonto numeric,
                                    TotalImpuestos numeric, Total numeric, Estado varchar, Observaciones varchar)
    returns setof Proforma language sql stable as $$
    select * from Proforma p
    where (coalesce(paConsultarProforma.IdProforma, 0) = 0 or p.IdProforma = paConsultarProforma.IdProforma)
      and (coalesce(paConsultarProforma.Numero, 0) = 0 or p.Numero = paConsultarProforma.Numero)
      and (coalesce(paConsultarProforma.FechaRegsitro, '0001-01-01') <= '0001-01-01' or p.FechaRegsitro = paConsultarProforma.FechaRegsitro)
      and (paConsultarProforma.ModoPago is null or p.ModoPago = paConsultarProforma.ModoPago)
      and (coalesce(paConsultarProforma.SubTotal, 0) = 0 or p.SubTotal = paConsultarProforma.SubTotal)
      and (coalesce(paConsultarProforma.DescuentoPorcentaje, 0) = 0 or p.DescuentoPorcentaje = paConsultarProforma.DescuentoPorcentaje)
      and (coalesce(paConsultarProforma.DescuentoMonto, 0) = 0 or p.DescuentoMonto = paConsultarProforma.DescuentoMonto)
      and (coalesce(paConsultarProforma.TotalImpuestos, 0) = 0 or p.TotalImpuestos = paConsultarProforma.TotalImpuestos)
      and (coalesce(paConsultarProforma.Total, 0) = 0 or p.Total = paConsultarProforma.Total)
      and (paConsultarProforma.Estado is null or p.Estado = paConsultarProforma.Estado)
      and (paConsultarProforma.Observaciones is null or p.Observaciones like '%' || paConsultarProforma.Observaciones || '%')
    order by p.IdProforma
$$;
