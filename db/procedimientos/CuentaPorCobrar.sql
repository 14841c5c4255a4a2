-- Accounts receivable. The insert and the searches are T-SQL in CuentaPorCobrarAccesoDatos; these
-- procedures change, delete and read a row by its key. paModificarCuentaPorCobrar leaves Estado and
-- IdClienteAsociacion as they are, since the caller does not send them.
create function paModificarCuentaPorCobrar(IdCuentaPorCobrar integer, IdFactura integer, IdCliente integer,
                                           FechaRegistro timestamp, MontoInicial numeric, Saldo numeric)
    returns integer language sql as $$
    with filas as (update CuentaPorCobrar c
                   set IdFactura = paModificarCuentaPorCobrar.IdFactura,
                       IdCliente = paModificarCuentaPorCobrar.IdCliente,
                       FechaRegistro = paModificarCuentaPorCobrar.FechaRegistro,
                       MontoInicial = paModificarCuentaPorCobrar.MontoInicial,
                       Saldo = paModificarCuentaPorCobrar.Saldo
                   where c.IdCuentaPorCobrar = paModificarCuentaPorCobrar.IdCuentaPorCobrar returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCuentaPorCobrar(IdCuentaPorCobrar integer) returns integer language sql as $$
    with filas as (delete from CuentaPorCobrar c
                   where c.IdCuentaPorCobrar = paEliminarCuentaPorCobrar.IdCuentaPorCobrar returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCuentaPorCobrar(IdCuentaPorCobrar integer) returns setof CuentaPorCobrar language sql stable as $$
    select * from CuentaPorCobrar c where c.IdCuentaPorCobrar = paObtenerCuentaPorCobrar.IdCuentaPorCobrar
$$;

create function paObtenerTodosCuentaPorCobrar() returns setof CuentaPorCobrar language sql stable as $$
    select * from CuentaPorCobrar order by IdCuentaPorCobrar
$$;
