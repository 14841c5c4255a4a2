-- Suppliers. ProveedorAccesoDatos inserts, changes and reads them by its own T-SQL; only the
-- deletion is a procedure, which returns how many rows it deleted.
create function paEliminarProveedor(IdProveedor integer) returns integer language sql as $$
    with filas as (delete from Proveedor p where p.IdProveedor = paEliminarProveedor.IdProveedor returning 1)
    select count(*)::integer from filas
$$;
