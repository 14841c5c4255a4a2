-- Accounts payable. CuentaPorPagarAccesoDatos inserts and searches them by its own T-SQL; the
-- change (which leaves Estado as it is), the deletion and the reads are procedures. Modificar and
-- Eliminar return how many rows they changed.
create function paModificarCuentaPorPagar(IdCuentaPorPagar integer, IdCompra integer, IdProveedor integer,
                                          FechaRegistro timestamp, MontoInicial numeric, Saldo numeric)
    returns integer language sql as $$
    with filas as (update CuentaPorPagar c
                   set IdCompra = paModificarCuentaPorPagar.IdCompra, IdProveedor = paModificarCuentaPorPagar.IdProveedor,
                       FechaRegistro = paModificarCuentaPorPagar.FechaRegistro, MontoInicial = paModificarCuentaPorPagar.MontoInicial,
                       Saldo = paModificarCuentaPorPagar.Saldo
                   where c.IdCuentaPorPagar = paModificarCuentaPorPagar.IdCuentaPorPagar returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCuentaPorPagar(IdCuentaPorPagar integer) returns integer language sql as $$
    with filas as (delete from CuentaPorPagar c where c.IdCuentaPorPagar = paEliminarCuentaPorPagar.IdCuentaPorPagar returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCuentaPorPagar(IdCuentaPorPagar integer) returns setof CuentaPorPagar language sql stable as $$
    select * from CuentaPorPagar c where c.IdCuentaPorPagar = paObtenerCuentaPorPagar.IdCuentaPorPagar
$$;

create function paObtenerTodosCuentaPorPagar() returns setof CuentaPorPagar language sql stable as $$
    select * from CuentaPorPagar order by IdCuentaPorPagar
$$;
