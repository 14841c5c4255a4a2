-- Part of the stand-in for Enterprise Library Data and SQL Server (see Database.cs): the SQL Server
-- functions and operators that the given T-SQL uses, defined on PostgreSQL in a dbo schema that
-- comes first on the database's search path, ahead of pg_catalog, so that the tables of db/ are
-- created in it, "dbo." names find them, and like, = and in compare text without regard to case
-- (= and in also without trailing blanks) as SQL Server's default collation does.
create schema if not exists dbo;

do $$
begin
    execute format('alter database %I set search_path = dbo, pg_catalog, public', current_database());
end
$$;

set search_path = dbo, pg_catalog, public;

create function dbo.isnull(valor anycompatible, reemplazo anycompatible) returns anycompatible
    language sql immutable as 'select coalesce(valor, reemplazo)';

create function dbo.getdate() returns timestamp
    language sql stable as 'select localtimestamp';

-- stuff(text, start, length, insert): with for xml path('') it drops the first separator.
create function dbo.stuff(texto text, inicio integer, largo integer, insertar text) returns text
    language sql immutable as 'select overlay(texto placing insertar from inicio for largo)';

-- + on text joins the two, null when either is null, as in SQL Server.
create function dbo.concatenar(a text, b text) returns text
    language sql immutable strict as 'select a || b';
create operator dbo.+ (leftarg = text, rightarg = text, function = dbo.concatenar);

create function dbo.parecido(a text, b text) returns boolean
    language sql immutable as 'select a ilike b';
create function dbo.no_parecido(a text, b text) returns boolean
    language sql immutable as 'select a not ilike b';
create function dbo.parecido(a bpchar, b text) returns boolean
    language sql immutable as 'select a::text ilike b';
create function dbo.no_parecido(a bpchar, b text) returns boolean
    language sql immutable as 'select a::text not ilike b';
create operator dbo.~~ (leftarg = text, rightarg = text, function = dbo.parecido);
create operator dbo.!~~ (leftarg = text, rightarg = text, function = dbo.no_parecido);
create operator dbo.~~ (leftarg = bpchar, rightarg = text, function = dbo.parecido);
create operator dbo.!~~ (leftarg = bpchar, rightarg = text, function = dbo.no_parecido);

-- The body names pg_catalog's = so that it does not call itself.
create function dbo.igual(a text, b text) returns boolean
    language sql immutable as 'select lower(rtrim(a)) operator(pg_catalog.=) lower(rtrim(b))';
create operator dbo.= (leftarg = text, rightarg = text, function = dbo.igual);

-- SQL Server converts text to a number where the two meet, as in an integer column = a text parameter
-- or a text column = a number; an empty or blank text is 0.
create function dbo.igual(a integer, b text) returns boolean
    language sql immutable as $$ select a = coalesce(nullif(trim(b), ''), '0')::integer $$;
create operator dbo.= (leftarg = integer, rightarg = text, function = dbo.igual);
create function dbo.igual(a text, b integer) returns boolean
    language sql immutable as $$ select coalesce(nullif(trim(a), ''), '0')::integer = b $$;
create operator dbo.= (leftarg = text, rightarg = integer, function = dbo.igual);

-- like between two bit values (smallint here) compares them as text.
create function dbo.parecido(a smallint, b smallint) returns boolean
    language sql immutable as 'select a::text like b::text';
create operator dbo.~~ (leftarg = smallint, rightarg = smallint, function = dbo.parecido);

-- The date part (day, month, year, hour, minute) comes as text: the stand-in quotes the word T-SQL writes.
create function dbo.dateadd(parte text, cantidad integer, fecha timestamp) returns timestamp
    language sql immutable as $$ select fecha + cantidad * ('1 ' || parte)::interval $$;

-- The number of boundaries of that part crossed from desde to hasta, as SQL Server counts them.
create function dbo.datediff(parte text, desde timestamp, hasta timestamp) returns integer
    language sql immutable as $$
    select case lower(parte)
        when 'day' then hasta::date - desde::date
        when 'month' then ((date_part('year', hasta) - date_part('year', desde)) * 12 + date_part('month', hasta) - date_part('month', desde))::integer
        when 'year' then (date_part('year', hasta) - date_part('year', desde))::integer
        else (extract(epoch from date_trunc(parte, hasta) - date_trunc(parte, desde)) / extract(epoch from ('1 ' || parte)::interval))::integer end
$$;

create function dbo.datepart(parte text, fecha timestamp) returns integer
    language sql immutable as $$ select date_part(parte, fecha)::integer $$;

-- object_id('tempdb..#t'), the object's id or null: a temporary table #t is pg_temp.t here.
create function dbo.object_id(nombre text) returns oid
    language sql stable as $$ select to_regclass(regexp_replace(nombre, '^tempdb\.\.#', 'pg_temp.'))::oid $$;
