-- Part of the SQL Server stand-in: the T-SQL that the service's unchanged SQL relies on and that
-- PostgreSQL can be taught. Loaded into each database before its schema.
CREATE FUNCTION getdate() RETURNS timestamp AS 'SELECT localtimestamp' LANGUAGE sql;
CREATE FUNCTION len(text) RETURNS integer AS 'SELECT length(rtrim($1))' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (leftarg = text, rightarg = text, function = textcat);
-- A money column compared with a float, as SQL Server converts it.
CREATE FUNCTION float8_money(double precision) RETURNS money AS 'SELECT $1::numeric::money' LANGUAGE sql IMMUTABLE;
CREATE CAST (double precision AS money) WITH FUNCTION float8_money(double precision) AS IMPLICIT;
-- TRY_CAST(x AS int), which the stand-in rewrites to this call: NULL where x is no whole number,
-- and 0 for blank text, as SQL Server converts it.
CREATE FUNCTION try_cast_int(text) RETURNS integer AS $$
BEGIN RETURN CASE WHEN trim($1) = '' THEN 0 ELSE $1::integer END; EXCEPTION WHEN others THEN RETURN NULL; END
$$ LANGUAGE plpgsql IMMUTABLE;
