-- Electronic vouchers. Modificar leaves IdEmisorCE as it is (its caller does not send it) and
-- ModificarXML changes the XML alone; each returns how many rows it changed. In the paConsultar
-- procedures a null filter matches every row; the number matches any part of it, as
-- ConsultarConDetalle does, Fecha the whole day and XML any part; the other codes match exactly.
create function paModificarComprobanteElectronico(IdComprobanteElectronico integer, TipoComprobante varchar, IdEmitio varchar,
        NumeroConsecutivo varchar, Clave varchar, Estado varchar, Fecha timestamp, XML varchar) returns integer language sql as $$
    with filas as (update ComprobanteElectronico c
                   set TipoComprobante = paModificarComprobanteElectronico.TipoComprobante,
                       IdEmitio = paModificarComprobanteElectronico.IdEmitio,
                       NumeroConsecutivo = paModificarComprobanteElectronico.NumeroConsecutivo,
                       Clave = paModificarComprobanteElectronico.Clave,
                       Estado = paModificarComprobanteElectronico.Estado,
                       Fecha = paModificarComprobanteElectronico.Fecha,
                       XML = paModificarComprobanteElectronico.XML
                   where c.IdComprobanteElectronico = paModificarComprobanteElectronico.IdComprobanteElectronico returning 1)
    select count(*)::integer from filas
$$;

create function paModificarXMLComprobanteElectronico(IdComprobanteElectronico integer, XML varchar) returns integer language sql as $$
    with filas as (update ComprobanteElectronico c set XML = paModificarXMLComprobanteElectronico.XML
                   where c.IdComprobanteElectronico = paModificarXMLComprobanteElectronico.IdComprobanteElectronico returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarComprobanteElectronico(IdComprobanteElectronico integer) returns integer language sql as $$
    with filas as (delete from ComprobanteElectronico c
                   where c.IdComprobanteElectronico = paEliminarComprobanteElectronico.IdComprobanteElectronico returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerTodosComprobanteElectronico() returns setof ComprobanteElectronico language sql stable as $$
    select * from ComprobanteElectronico order by IdComprobanteElectronico
$$;

create function paConsultarComprobanteElectronico(IdComprobanteElectronico integer, TipoComprobante varchar, IdEmitio varchar,
        NumeroConsecutivo varchar, Clave varchar, Estado varchar, Fecha timestamp, XML varchar)
        returns setof ComprobanteElectronico language sql stable as $$
    select * from ComprobanteElectronico c
    where (paConsultarComprobanteElectronico.IdComprobanteElectronico is null
           or c.IdComprobanteElectronico = paConsultarComprobanteElectronico.IdComprobanteElectronico)
      and (paConsultarComprobanteElectronico.TipoComprobante is null or c.TipoComprobante = paConsultarComprobanteElectronico.TipoComprobante)
      and (paConsultarComprobanteElectronico.IdEmitio is null or c.IdEmitio = paConsultarComprobanteElectronico.IdEmitio)
      and (paConsultarComprobanteElectronico.NumeroConsecutivo is null
           or c.NumeroConsecutivo like '%' || paConsultarComprobanteElectronico.NumeroConsecutivo || '%')
      and (paConsultarComprobanteElectronico.Clave is null or c.Clave = paConsultarComprobanteElectronico.Clave)
      and (paConsultarComprobanteElectronico.Estado is null or c.Estado = paConsultarComprobanteElectronico.Estado)
      and (paConsultarComprobanteElectronico.Fecha is null or c.Fecha::date = paConsultarComprobanteElectronico.Fecha::date)
      and (paConsultarComprobanteElectronico.XML is null or c.XML like '%' || paConsultarComprobanteElectronico.XML || '%')
    order by c.IdComprobanteElectronico
$$;

-- The same filters as paConsultarComprobanteElectronico, without Fecha and XML.
create function paConsultarComprobanteElectronicoPorIds(IdComprobanteElectronico integer, TipoComprobante varchar, IdEmitio varchar,
        NumeroConsecutivo varchar, Clave varchar, Estado varchar) returns setof ComprobanteElectronico language sql stable as $$
    select * from paConsultarComprobanteElectronico(IdComprobanteElectronico, TipoComprobante, IdEmitio, NumeroConsecutivo, Clave, Estado, null, null)
$$;
