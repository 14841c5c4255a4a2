-- Quote lines; ProformaItemAccesoDatos writes and reads them by its own T-SQL but for this one:
-- every line, ordered by its key (the proforma, then the line).
create function paObtenerTodosProformaItem() returns setof ProformaItem language sql stable as $$
    select * from ProformaItem order by IdProforma, IdProformaItem
$$;
