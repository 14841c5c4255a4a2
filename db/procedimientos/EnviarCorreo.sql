-- The mail queue: e-mails that send an electronic voucher. Insertar takes the id the caller gives.
-- Insertar, Modificar and Eliminar return how many rows they changed; in paConsultar a null filter,
-- or an id of 0, matches every row, the addresses and the text match any part, the PDF and Estado
-- exactly.
create function paInsertarEnviarCorreo(IdEnviarCorreo integer, IdComprobanteElectronico integer, IdFactura integer,
        IdEmisorFacturaElectronica integer, Para varchar, CC varchar, PDF bytea, Texto varchar, Estado varchar)
        returns integer language sql as $$
    with filas as (insert into EnviarCorreo (IdEnviarCorreo, IdComprobanteElectronico, IdFactura, IdEmisorFacturaElectronica,
                                             Para, CC, PDF, Texto, Estado)
                   values (IdEnviarCorreo, IdComprobanteElectronico, IdFactura, IdEmisorFacturaElectronica, Para, CC, PDF, Texto, Estado)
                   returning 1)
    select count(*)::integer from filas
$$;

create function paModificarEnviarCorreo(IdEnviarCorreo integer, IdComprobanteElectronico integer, IdFactura integer,
        IdEmisorFacturaElectronica integer, Para varchar, CC varchar, PDF bytea, Texto varchar, Estado varchar)
        returns integer language sql as $$
    with filas as (update EnviarCorreo e
                   set IdComprobanteElectronico = paModificarEnviarCorreo.IdComprobanteElectronico,
                       IdFactura = paModificarEnviarCorreo.IdFactura,
                       IdEmisorFacturaElectronica = paModificarEnviarCorreo.IdEmisorFacturaElectronica,
                       Para = paModificarEnviarCorreo.Para,
                       CC = paModificarEnviarCorreo.CC,
                       PDF = paModificarEnviarCorreo.PDF,
                       Texto = paModificarEnviarCorreo.Texto,
                       Estado = paModificarEnviarCorreo.Estado
                   where e.IdEnviarCorreo = paModificarEnviarCorreo.IdEnviarCorreo returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarEnviarCorreo(IdEnviarCorreo integer) returns integer language sql as $$
    with filas as (delete from EnviarCorreo e where e.IdEnviarCorreo = paEliminarEnviarCorreo.IdEnviarCorreo returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerEnviarCorreo(IdEnviarCorreo integer) returns setof EnviarCorreo language sql stable as $$
    select * from EnviarCorreo e where e.IdEnviarCorreo = paObtenerEnviarCorreo.IdEnviarCorreo
$$;

create function paObtenerTodosEnviarCorreo() returns setof EnviarCorreo language sql stable as $$
    select * from EnviarCorreo order by IdEnviarCorreo
$$;

create function paConsultarEnviarCorreo(IdEnviarCorreo integer, IdComprobanteElectronico integer, IdFactura integer,
        IdEmisorFacturaElectronica integer, Para varchar, CC varchar, PDF bytea, Texto varchar, Estado varchar)
        returns setof EnviarCorreo language sql stable as $$
    select * from EnviarCorreo e
    where (coalesce(paConsultarEnviarCorreo.IdEnviarCorreo, 0) = 0 or e.IdEnviarCorreo = paConsultarEnviarCorreo.IdEnviarCorreo)
      and (coalesce(paConsultarEnviarCorreo.IdComprobanteElectronico, 0) = 0
           or e.IdComprobanteElectronico = paConsultarEnviarCorreo.IdComprobanteElectronico)
      and (coalesce(paConsultarEnviarCorreo.IdFactura, 0) = 0 or e.IdFactura = paConsultarEnviarCorreo.IdFactura)
      and (coalesce(paConsultarEnviarCorreo.IdEmisorFacturaElectronica, 0) = 0
           or e.IdEmisorFacturaElectronica = paConsultarEnviarCorreo.IdEmisorFacturaElectronica)
      and (paConsultarEnviarCorreo.Para is null or e.Para like '%' || paConsultarEnviarCorreo.Para || '%')
      and (paConsultarEnviarCorreo.CC is null or e.CC like '%' || paConsultarEnviarCorreo.CC || '%')
      and (paConsultarEnviarCorreo.PDF is null or e.PDF = paConsultarEnviarCorreo.PDF)
      and (paConsultarEnviarCorreo.Texto is null or e.Texto like '%' || paConsultarEnviarCorreo.Texto || '%')
      and (paConsultarEnviarCorreo.Estado is null or e.Estado = paConsultarEnviarCorreo.Estado)
    order by e.IdEnviarCorreo
$$;
