-- Messages of the tax authority about electronic vouchers. Modificar and Eliminar return how many
-- rows they changed; in paConsultar a null filter matches every row, the dates match the whole
-- day, the reply XML any part of it, and the ids and Estado exactly.
create function paModificarComprobanteElectronicoMensaje(IdComprobanteElectronicoMensaje integer, IdComprobanteElectronico integer,
        FechaRegistro timestamp, FechaMensaje timestamp, Estado varchar, RespuestaXML varchar) returns integer language sql as $$
    with filas as (update ComprobanteElectronicoMensaje m
                   set IdComprobanteElectronico = paModificarComprobanteElectronicoMensaje.IdComprobanteElectronico,
                       FechaRegistro = paModificarComprobanteElectronicoMensaje.FechaRegistro,
                       FechaMensaje = paModificarComprobanteElectronicoMensaje.FechaMensaje,
                       Estado = paModificarComprobanteElectronicoMensaje.Estado,
                       RespuestaXML = paModificarComprobanteElectronicoMensaje.RespuestaXML
                   where m.IdComprobanteElectronicoMensaje = paModificarComprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje
                   returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarComprobanteElectronicoMensaje(IdComprobanteElectronicoMensaje integer) returns integer language sql as $$
    with filas as (delete from ComprobanteElectronicoMensaje m
                   where m.IdComprobanteElectronicoMensaje = paEliminarComprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje
                   returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerComprobanteElectronicoMensaje(IdComprobanteElectronicoMensaje integer)
        returns setof ComprobanteElectronicoMensaje language sql stable as $$
    select * from ComprobanteElectronicoMensaje m
    where m.IdComprobanteElectronicoMensaje = paObtenerComprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje
$$;

create function paObtenerTodosComprobanteElectronicoMensaje() returns setof ComprobanteElectronicoMensaje language sql stable as $$
    select * from ComprobanteElectronicoMensaje order by IdComprobanteElectronicoMensaje
$$;

create function paConsultarComprobanteElectronicoMensaje(IdComprobanteElectronicoMensaje integer, IdComprobanteElectronico integer,
        FechaRegistro timestamp, FechaMensaje timestamp, Estado varchar, RespuestaXML varchar)
        returns setof ComprobanteElectronicoMensaje language sql stable as $$
    select * from ComprobanteElectronicoMensaje m
    where (paConsultarComprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje is null
           or m.IdComprobanteElectronicoMensaje = paConsultarComprobanteElectronicoMensaje.IdComprobanteElectronicoMensaje)
      and (paConsultarComprobanteElectronicoMensaje.IdComprobanteElectronico is null
           or m.IdComprobanteElectronico = paConsultarComprobanteElectronicoMensaje.IdComprobanteElectronico)
      and (paConsultarComprobanteElectronicoMensaje.FechaRegistro is null
           or m.FechaRegistro::date = paConsultarComprobanteElectronicoMensaje.FechaRegistro::date)
      and (paConsultarComprobanteElectronicoMensaje.FechaMensaje is null
           or m.FechaMensaje::date = paConsultarComprobanteElectronicoMensaje.FechaMensaje::date)
      and (paConsultarComprobanteElectronicoMensaje.Estado is null or m.Estado = paConsultarComprobanteElectronicoMensaje.Estado)
      and (paConsultarComprobanteElectronicoMensaje.RespuestaXML is null
           or m.RespuestaXML like '%' || paConsultarComprobanteElectronicoMensaje.RespuestaXML || '%')
    order by m.IdComprobanteElectronicoMensaje
$$;
