-- The part of a collection applied to one account receivable, by the id the caller supplies. The
-- search is T-SQL in CobroCuentaPorCobrarAccesoDatos.
create function paInsertarCobroCuentaPorCobrar(IdCobroCuentaPorCobrar integer, IdCobro integer, IdCuentaPorCobrar integer,
                                               SaldoInicial numeric, MontoCobrado numeric, Interes numeric, SaldoFinal numeric)
    returns integer language sql as $$
    with filas as (insert into CobroCuentaPorCobrar (IdCobroCuentaPorCobrar, IdCobro, IdCuentaPorCobrar, SaldoInicial,
                                                     MontoCobrado, Interes, SaldoFinal)
                   values (IdCobroCuentaPorCobrar, IdCobro, IdCuentaPorCobrar, SaldoInicial, MontoCobrado, Interes, SaldoFinal)
                   returning 1)
    select count(*)::integer from filas
$$;

create function paModificarCobroCuentaPorCobrar(IdCobroCuentaPorCobrar integer, IdCobro integer, IdCuentaPorCobrar integer,
                                                SaldoInicial numeric, MontoCobrado numeric, Interes numeric, SaldoFinal numeric)
    returns integer language sql as $$
    with filas as (update CobroCuentaPorCobrar c
                   set IdCobro = paModificarCobroCuentaPorCobrar.IdCobro,
                       IdCuentaPorCobrar = paModificarCobroCuentaPorCobrar.IdCuentaPorCobrar,
                       SaldoInicial = paModificarCobroCuentaPorCobrar.SaldoInicial,
                       MontoCobrado = paModificarCobroCuentaPorCobrar.MontoCobrado,
                       Interes = paModificarCobroCuentaPorCobrar.Interes,
                       SaldoFinal = paModificarCobroCuentaPorCobrar.SaldoFinal
                   where c.IdCobroCuentaPorCobrar = paModificarCobroCuentaPorCobrar.IdCobroCuentaPorCobrar returning 1)
    select count(*)::integer from filas
$$;

create function paEliminarCobroCuentaPorCobrar(IdCobroCuentaPorCobrar integer) returns integer language sql as $$
    with filas as (delete from CobroCuentaPorCobrar c
                   where c.IdCobroCuentaPorCobrar = paEliminarCobroCuentaPorCobrar.IdCobroCuentaPorCobrar returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerCobroCuentaPorCobrar(IdCobroCuentaPorCobrar integer) returns setof CobroCuentaPorCobrar
    language sql stable as $$
    select * from CobroCuentaPorCobrar c where c.IdCobroCuentaPorCobrar = paObtenerCobroCuentaPorCobrar.IdCobroCuentaPorCobrar
$$;

create function paObtenerTodosCobroCuentaPorCobrar() returns setof CobroCuentaPorCobrar language sql stable as $$
    select * from CobroCuentaPorCobrar order by IdCobroCuentaPorCobrar
$$;
