-- Stock per warehouse. Most of BodegaInventarioAccesoDatos is given T-SQL; these are the two
-- procedures it calls. paEliminar returns how many rows it deleted.
create function paEliminarBodegaInventario(IdBodegaInventario integer) returns integer language sql as $$
    with filas as (delete from BodegaInventario b where b.IdBodegaInventario = paEliminarBodegaInventario.IdBodegaInventario returning 1)
    select count(*)::integer from filas
$$;

create function paObtenerBodegaInventario(IdBodegaInventario integer) returns setof BodegaInventario language sql stable as $$
    select * from BodegaInventario b where b.IdBodegaInventario = paObtenerBodegaInventario.IdBodegaInventario
$$;
