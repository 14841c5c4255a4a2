-- The part of a payment applied to each account payable. PagoCuentaPorPagarAccesoDatos inserts
-- and searches them by its own T-SQL; the change, the deletion and the reads are procedures.
-- Modificar and Eliminar return how many rows they changed; the amount paid comes to
-- paModificarPagoCuentaPorPagar as MontoCobrado, the name its caller sends it by.
create function paModificarPagoCuentaPorPagar(IdPagoCuentaPorPagar integer, IdPago integer, IdCuentaPorPagar integer,
                                              SaldoInicial numeric, MontoCobrado numeric, Interes numeric, SaldoFinal numeric)
    returns integer language sql as $$
    with filas as (update PagoCuentaPorPagar pc
                   set IdPago = paModificarPagoCuentaPorPagar.IdPago, IdCuentaPorPagar = paModificarPagoCuentaPorPagar.IdCuentaPorPagar,
                       SaldoInicial = paModificarPagoCuentaPorPagar.SaldoInicial, MontoPagado = paModificarPagoCuentaPorPagar.MontoCobrado,
                       Interes = paModificarPagoCuentaPorPagar.Interes, SaldoFinal = paModificarPagoCuentaPorPagar.SaldoFinal
                   where pc.IdPagoCuentaPorPagar = paModificarPagoCuentaPorPagar.IdPagoCuentaPorPagar returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarPagoCuentaPorPagar(IdPagoCuentaPorPagar integer) returns integer language sql as $$
    with filas as (delete from PagoCuentaPorPagar pc where pc.IdPagoCuentaPorPagar = paEliminarPagoCuentaPorPagar.IdPagoCuentaPorPagar returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerPagoCuentaPorPagar(IdPagoCuentaPorPagar integer) returns setof PagoCuentaPorPagar language sql stable as $$
    select * from PagoCuentaPorPagar pc where pc.IdPagoCuentaPorPagar = paObtenerPagoCuentaPorPagar.IdPagoCuentaPorPagar
$$;

create function paObtenerTodosPagoCuentaPorPagar() returns setof PagoCuentaPorPagar language sql stable as $$
    select * from PagoCuentaPorPagar order by IdPagoCuentaPorPagar
$$;
