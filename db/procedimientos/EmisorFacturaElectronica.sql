-- Issuers of electronic invoices. paEliminar returns how many rows it deleted. In paConsultar a
-- null filter, or 0 for the ids and the phone, matches every row; the trade name, e-mail, key
-- file name and address match any part, the other fields exactly.
create function paEliminarEmisorFacturaElectronica(IdEmisorFacturaElectronica integer) returns integer language sql as $$
    with filas as (delete from EmisorFacturaElectronica e
                   where e.IdEmisorFacturaElectronica = paEliminarEmisorFacturaElectronica.IdEmisorFacturaElectronica returning 1)
    select count(*)::integer from filas
$$;

create function paConsultarEmisorFacturaElectronica(IdEmisorFacturaElectronica integer, TipoIdentificacion varchar,
        Identificacion varchar, NombreComercial varchar, Telefono integer, CorreoElectronico varchar, UsuarioATV varchar,
        Contrasenna varchar, Pin varchar, LlaveCriptograficaATV bytea, NombreLlaveCriptograficaATV varchar,
        IdProvincia integer, IdCanton integer, IdDistrito integer, OtrasSennas varchar)
        returns setof EmisorFacturaElectronica language sql stable as $$
    select * from EmisorFacturaElectronica e
    where (coalesce(paConsultarEmisorFacturaElectronica.IdEmisorFacturaElectronica, 0) = 0
           or e.IdEmisorFacturaElectronica = paConsultarEmisorFacturaElectronica.IdEmisorFacturaElectronica)
      and (paConsultarEmisorFacturaElectronica.TipoIdentificacion is null
           or e.TipoIdentificacion = paConsultarEmisorFacturaElectronica.TipoIdentificacion)
      and (paConsultarEmisorFacturaElectronica.Identificacion is null or e.Identificacion = paConsultarEmisorFacturaElectronica.Identificacion)
      and (paConsultarEmisorFacturaElectronica.NombreComercial is null
           or e.NombreComercial like '%' || paConsultarEmisorFacturaElectronica.NombreComercial || '%')
      and (coalesce(paConsultarEmisorFacturaElectronica.Telefono, 0) = 0 or e.Telefono = paConsultarEmisorFacturaElectronica.Telefono)
      and (paConsultarEmisorFacturaElectronica.CorreoElectronico is null
           or e.CorreoElectronico like '%' || paConsultarEmisorFacturaElectronica.CorreoElectronico || '%')
      and (paConsultarEmisorFacturaElectronica.UsuarioATV is null or e.UsuarioATV = paConsultarEmisorFacturaElectronica.UsuarioATV)
      and (paConsultarEmisorFacturaElectronica.Contrasenna is null or e.Contrasenna = paConsultarEmisorFacturaElectronica.Contrasenna)
      and (paConsultarEmisorFacturaElectronica.Pin is null or e.Pin = paConsultarEmisorFacturaElectronica.Pin)
      and (paConsultarEmisorFacturaElectronica.LlaveCriptograficaATV is null
           or e.LlaveCriptograficaATV = paConsultarEmisorFacturaElectronica.LlaveCriptograficaATV)
      and (paConsultarEmisorFacturaElectronica.NombreLlaveCriptograficaATV is null
           or e.NombreLlaveCriptograficaATV like '%' || paConsultarEmisorFacturaElectronica.NombreLlaveCriptograficaATV || '%')
      and (coalesce(paConsultarEmisorFacturaElectronica.IdProvincia, 0) = 0 or e.IdProvincia = paConsultarEmisorFacturaElectronica.IdProvincia)
      and (coalesce(paConsultarEmisorFacturaElectronica.IdCanton, 0) = 0 or e.IdCanton = paConsultarEmisorFacturaElectronica.IdCanton)
      and (coalesce(paConsultarEmisorFacturaElectronica.IdDistrito, 0) = 0 or e.IdDistrito = paConsultarEmisorFacturaElectronica.IdDistrito)
      and (paConsultarEmisorFacturaElectronica.OtrasSennas is null
           or e.OtrasSennas like '%' || paConsultarEmisorFacturaElectronica.OtrasSennas || '%')
    order by e.IdEmisorFacturaElectronica
$$;
