-- Purchase lines. CompraItemAccesoDatos writes and searches them by its own T-SQL; it reads one
-- line by purchase and item (the first line of that item in the purchase) and all lines by these.
create function paObtenerCompraItem(IdCompra integer, IdItem integer) returns setof CompraItem language sql stable as $$
    select * from CompraItem ci
    where ci.IdCompra = paObtenerCompraItem.IdCompra and ci.IdItem = paObtenerCompraItem.IdItem
    order by ci.IdCompraItem
$$;

create function paObtenerTodosCompraItem() returns setof CompraItem language sql stable as $$
    select * from CompraItem order by IdCompra, IdCompraItem
$$;
