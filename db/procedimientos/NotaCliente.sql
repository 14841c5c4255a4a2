-- Customer credit and debit notes. NotaClienteAccesoDatos inserts them and reads them with their
-- invoice by its own T-SQL. paModificar and paEliminar return how many rows they changed; paModificar
-- writes what its caller sends, which leaves TotalImpuestosNeto, ExoneracionMonto, CodigoActividad,
-- Moneda and TipoCambioCompra as they are. In paConsultar a null filter matches every row, and so
-- does a member the entity holds as a plain value at its default (an amount of 0, an unset date,
-- which arrives as -infinity); ids, numbers, codes and states match exactly, Observaciones and the
-- reference's reason match any part.
create function paModificarNotaCliente(
    IdNotaCliente integer, IdFactura integer, IdCliente integer, IdCaja integer, Numero integer,
    TipoComprobanteElectronico varchar, NumeroComprobanteElectronico varchar, Clave varchar, FechaRegistro timestamp,
    ModoPago varchar, SubTotal numeric, DescuentoPorcentaje numeric, DescuentoMonto numeric, TotalImpuestos numeric,
    Total numeric, Vuelto numeric, Estado varchar, EstadoHacienda varchar, PedienteEnviarHacienda smallint,
    Observaciones varchar, InformacionReferenciaTipoDocumento varchar, InformacionReferenciaNumero varchar,
    InformacionReferenciaFechaEmision timestamp, InformacionReferenciaCodigo varchar,
    InformacionReferenciaRazon varchar) returns integer language sql as $$
    with filas as (update NotaCliente n
                   set IdFactura = paModificarNotaCliente.IdFactura,
                       IdCliente = paModificarNotaCliente.IdCliente,
                       IdCaja = paModificarNotaCliente.IdCaja,
                       Numero = paModificarNotaCliente.Numero,
                       TipoComprobanteElectronico = paModificarNotaCliente.TipoComprobanteElectronico,
                       NumeroComprobanteElectronico = paModificarNotaCliente.NumeroComprobanteElectronico,
                       Clave = paModificarNotaCliente.Clave,
                       FechaRegistro = paModificarNotaCliente.FechaRegistro,
                       ModoPago = paModificarNotaCliente.ModoPago,
                       SubTotal = paModificarNotaCliente.SubTotal,
                       DescuentoPorcentaje = paModificarNotaCliente.DescuentoPorcentaje,
                       DescuentoMonto = paModificarNotaCliente.DescuentoMonto,
                       TotalImpuestos = paModificarNotaCliente.TotalImpuestos,
                       Total = paModificarNotaCliente.Total,
                       Vuelto = paModificarNotaCliente.Vuelto,
                       Estado = paModificarNotaCliente.Estado,
                       EstadoHacienda = paModificarNotaCliente.EstadoHacienda,
                       PedienteEnviarHacienda = paModificarNotaCliente.PedienteEnviarHacienda,
                       Observaciones = paModificarNotaCliente.Observaciones,
                       InformacionReferenciaTipoDocumento = paModificarNotaCliente.InformacionReferenciaTipoDocumento,
                       InformacionReferenciaNumero = paModificarNotaCliente.InformacionReferenciaNumero,
                       InformacionReferenciaFechaEmision = paModificarNotaCliente.InformacionReferenciaFechaEmision,
                       InformacionReferenciaCodigo = paModificarNotaCliente.InformacionReferenciaCodigo,
                       InformacionReferenciaRazon = paModificarNotaCliente.InformacionReferenciaRazon
                   where n.IdNotaCliente = paModificarNotaCliente.IdNotaCliente returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarNotaCliente(IdNotaCliente integer) returns integer language sql as $$
    with filas as (delete from NotaCliente n where n.IdNotaCliente = paEliminarNotaCliente.IdNotaCliente returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerNotaCliente(IdNotaCliente integer) returns setof NotaCliente language sql stable as $$
    select * from NotaCliente n where n.IdNotaCliente = paObtenerNotaCliente.IdNotaCliente
$$;

create function paObtenerTodosNotaCliente() returns setof NotaCliente language sql stable as $$
    select * from NotaCliente order by IdNotaCliente
$$;

create function paConsultarNotaCliente(
    IdNotaCliente integer, IdFactura integer, IdCliente integer, IdCaja integer, Numero integer,
    TipoComprobanteElectronico varchar, NumeroComprobanteElectronico varchar, Clave varchar, FechaRegistro timestamp,
    ModoPago varchar, SubTotal numeric, DescuentoPorcentaje numeric, DescuentoMonto numeric, TotalImpuestos numeric,
    Total numeric, Vuelto numeric, Estado varchar, EstadoHacienda varchar, PedienteEnviarHacienda smallint,
    Observaciones varchar, InformacionReferenciaTipoDocumento varchar, InformacionReferenciaNumero varchar,
    InformacionReferenciaFechaEmision timestamp, InformacionReferenciaCodigo varchar,
    InformacionReferenciaRazon varchar) returns setof NotaCliente language sql stable as $$
    select * from NotaCliente n
    where (paConsultarNotaCliente.IdNotaCliente is null or n.IdNotaCliente = paConsultarNotaCliente.IdNotaCliente)
      and (paConsultarNotaCliente.IdFactura is null or n.IdFactura = paConsultarNotaCliente.IdFactura)
      and (paConsultarNotaCliente.IdCliente is null or n.IdCliente = paConsultarNotaCliente.IdCliente)
      and (paConsultarNotaCliente.IdCaja is null or n.IdCaja = paConsultarNotaCliente.IdCaja)
      and (paConsultarNotaCliente.Numero is null or n.Numero = paConsultarNotaCliente.Numero)
      and (paConsultarNotaCliente.TipoComprobanteElectronico is null or n.TipoComprobanteElectronico = paConsultarNotaCliente.TipoComprobanteElectronico)
      and (paConsultarNotaCliente.NumeroComprobanteElectronico is null or n.NumeroComprobanteElectronico = paConsultarNotaCliente.NumeroComprobanteElectronico)
      and (paConsultarNotaCliente.Clave is null or n.Clave = paConsultarNotaCliente.Clave)
      and (coalesce(paConsultarNotaCliente.FechaRegistro, '0001-01-01') <= '0001-01-01' or n.FechaRegistro = paConsultarNotaCliente.FechaRegistro)
      and (paConsultarNotaCliente.ModoPago is null or n.ModoPago = paConsultarNotaCliente.ModoPago)
      and (coalesce(paConsultarNotaCliente.SubTotal, 0) = 0 or n.SubTotal = paConsultarNotaCliente.SubTotal)
      and (coalesce(paConsultarNotaCliente.DescuentoPorcentaje, 0) = 0 or n.DescuentoPorcentaje = paConsultarNotaCliente.DescuentoPorcentaje)
      and (coalesce(paConsultarNotaCliente.DescuentoMonto, 0) = 0 or n.DescuentoMonto = paConsultarNotaCliente.DescuentoMonto)
      and (coalesce(paConsultarNotaCliente.TotalImpuestos, 0) = 0 or n.TotalImpuestos = paConsultarNotaCliente.TotalImpuestos)
      and (paConsultarNotaCliente.Total is null or n.Total = paConsultarNotaCliente.Total)
      and (coalesce(paConsultarNotaCliente.Vuelto, 0) = 0 or n.Vuelto = paConsultarNotaCliente.Vuelto)
      and (paConsultarNotaCliente.Estado is null or n.Estado = paConsultarNotaCliente.Estado)
      and (paConsultarNotaCliente.EstadoHacienda is null or n.EstadoHacienda = paConsultarNotaCliente.EstadoHacienda)
      and (paConsultarNotaCliente.PedienteEnviarHacienda is null or n.PedienteEnviarHacienda = paConsultarNotaCliente.PedienteEnviarHacienda)
      and (paConsultarNotaCliente.Observaciones is null or n.Observaciones like '%' || paConsultarNotaCliente.Observaciones || '%')
      and (paConsultarNotaCliente.InformacionReferenciaTipoDocumento is null or n.InformacionReferenciaTipoDocumento = paConsultarNotaCliente.InformacionReferenciaTipoDocumento)
      and (paConsultarNotaCliente.InformacionReferenciaNumero is null or n.InformacionReferenciaNumero = paConsultarNotaCliente.InformacionReferenciaNumero)
      and (coalesce(paConsultarNotaCliente.InformacionReferenciaFechaEmision, '0001-01-01') <= '0001-01-01' or n.InformacionReferenciaFechaEmision = paConsultarNotaCliente.InformacionReferenciaFechaEmision)
      and (paConsultarNotaCliente.InformacionReferenciaCodigo is null or n.InformacionReferenciaCodigo = paConsultarNotaCliente.InformacionReferenciaCodigo)
      and (paConsultarNotaCliente.InformacionReferenciaRazon is null or n.InformacionReferenciaRazon like '%' || paConsultarNotaCliente.InformacionReferenciaRazon || '%')
    order by n.IdNotaCliente
$$;
