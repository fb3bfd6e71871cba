-- Part of the SQL Server stand-in: the T-SQL that the service's unchanged SQL relies on and that
-- PostgreSQL can be taught. Loaded into each database before its schema.
CREATE FUNCTION getdate() RETURNS timestamp AS 'SELECT localtimestamp' LANGUAGE sql;
CREATE FUNCTION len(text) RETURNS integer AS 'SELECT length(rtrim($1))' LANGUAGE sql IMMUTABLE;
CREATE OPERATOR + (leftarg = text, rightarg = text, function = textcat);
-- A money column compared with a float, as SQL Server converts it.
CREATE FUNCTION float8_money(double precision) RETURNS money AS 'SELECT $1::numeric::money' LANGUAGE sql IMMUTABLE;
CREATE CAST (double precision AS money) WITH FUNCTION float8_money(double precision) AS IMPLICIT;
