-- Terminals: the class reads and writes them by T-SQL text but for this one.
create function paEliminarTerminal(IdTerminal integer) returns integer language sql as $$
    with filas as (delete from Terminal t where t.IdTerminal = paEliminarTerminal.IdTerminal returning 1)
    select count(*)::integer from filas
$$;
