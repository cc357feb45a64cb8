-- SQL Server stand-in of this project: PostgreSQL functions and operators that the translated T-SQL needs.
-- The stand-in runs this file at its start; every statement is idempotent (CREATE OR REPLACE / guarded).

CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT localtimestamp(3) $$;
CREATE OR REPLACE FUNCTION sysdatetime() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT localtimestamp $$;

-- DATEADD/DATEDIFF/DATEPART: the translator turns the datepart word into a string ('day', 'month', ...).
CREATE OR REPLACE FUNCTION tsql_unit(p text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower(p) WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day' WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month'
    WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute' WHEN 'n' THEN 'minute'
    WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' WHEN 'ms' THEN 'millisecond' WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week'
    WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter' WHEN 'dw' THEN 'dow' WHEN 'weekday' THEN 'dow'
    WHEN 'dy' THEN 'doy' WHEN 'dayofyear' THEN 'doy' ELSE lower(p) END $$;
CREATE OR REPLACE FUNCTION dateadd(p text, n numeric, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_unit(p) WHEN 'quarter' THEN d + make_interval(months => 3 * trunc(n)::int)
    WHEN 'millisecond' THEN d + n * interval '1 millisecond'
    ELSE d + (trunc(n)::int || ' ' || tsql_unit(p))::interval END $$;
CREATE OR REPLACE FUNCTION datediff(p text, a timestamp, b timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_unit(p)
    WHEN 'year' THEN extract(year FROM b) - extract(year FROM a)
    WHEN 'month' THEN (extract(year FROM b) - extract(year FROM a)) * 12 + extract(month FROM b) - extract(month FROM a)
    WHEN 'day' THEN b::date - a::date
    WHEN 'week' THEN (date_trunc('week', b + interval '1 day')::date - date_trunc('week', a + interval '1 day')::date) / 7
    WHEN 'hour' THEN floor(extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600)
    WHEN 'minute' THEN floor(extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60)
    WHEN 'second' THEN floor(extract(epoch FROM date_trunc('second', b) - date_trunc('second', a)))
    ELSE floor(extract(epoch FROM b - a) * 1000) END::int $$;
CREATE OR REPLACE FUNCTION datepart(p text, d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE tsql_unit(p) WHEN 'dow' THEN extract(dow FROM d) + 1 ELSE date_part(tsql_unit(p), d) END::int $$;
CREATE OR REPLACE FUNCTION year(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT extract(year FROM d)::int $$;
CREATE OR REPLACE FUNCTION month(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT extract(month FROM d)::int $$;
CREATE OR REPLACE FUNCTION day(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT extract(day FROM d)::int $$;

-- CONVERT(varchar, x, style): text of x; dates in the SQL Server style asked for.
CREATE OR REPLACE FUNCTION tsql_str(x anyelement, style int) RETURNS text LANGUAGE plpgsql STABLE AS $$
BEGIN
  IF pg_typeof(x) IN ('timestamp'::regtype, 'timestamptz'::regtype, 'date'::regtype) THEN
    RETURN to_char(x::timestamp, CASE style
      WHEN 101 THEN 'MM/DD/YYYY' WHEN 103 THEN 'DD/MM/YYYY' WHEN 104 THEN 'DD.MM.YYYY' WHEN 105 THEN 'DD-MM-YYYY'
      WHEN 106 THEN 'DD Mon YYYY' WHEN 108 THEN 'HH24:MI:SS' WHEN 111 THEN 'YYYY/MM/DD' WHEN 112 THEN 'YYYYMMDD'
      WHEN 23 THEN 'YYYY-MM-DD' WHEN 120 THEN 'YYYY-MM-DD HH24:MI:SS' WHEN 121 THEN 'YYYY-MM-DD HH24:MI:SS.MS'
      WHEN 126 THEN 'YYYY-MM-DD"T"HH24:MI:SS.MS' ELSE 'Mon DD YYYY HH12:MIAM' END);
  END IF;
  RETURN x::text;
END $$;
CREATE OR REPLACE FUNCTION tsql_str(x text, style int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT x $$;

-- FORMAT(x, 'N2') as SQL Server (en-US): 1,234.00 ; 'N0', 'F2', 'D', 'C'-less subset, else the plain text.
CREATE OR REPLACE FUNCTION tsql_format(x numeric, f text) RETURNS text LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE n int; m text := upper(left(f, 1));
BEGIN
  IF x IS NULL THEN RETURN NULL; END IF;
  n := coalesce(nullif(substr(f, 2), '')::int, CASE WHEN m = 'D' THEN 0 ELSE 2 END);
  IF m = 'N' THEN
    RETURN to_char(round(x, n), 'FM999,999,999,999,999,999,999,999,990' || CASE WHEN n > 0 THEN '.' || repeat('0', n) ELSE '' END);
  ELSIF m = 'F' THEN
    RETURN to_char(round(x, n), 'FM999999999999999999999999990' || CASE WHEN n > 0 THEN '.' || repeat('0', n) ELSE '' END);
  ELSIF m = 'D' THEN
    RETURN lpad(round(x)::text, n, '0');
  END IF;
  RETURN x::text;
END $$;
CREATE OR REPLACE FUNCTION tsql_format(x double precision, f text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT tsql_format(x::numeric, f) $$;
CREATE OR REPLACE FUNCTION tsql_format(x timestamp, f text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT to_char(x, replace(replace(replace(replace(replace(replace(f, 'yyyy', 'YYYY'), 'dd', 'DD'), 'HH', 'HH24'), 'mm', 'MI'), 'ss', 'SS'), 'MM', 'MM')) $$;

-- Round(float, n), as SQL Server allows it.
CREATE OR REPLACE FUNCTION round(x double precision, n int) RETURNS double precision LANGUAGE sql IMMUTABLE AS $$ SELECT round(x::numeric, n)::double precision $$;

-- String helpers.
CREATE OR REPLACE FUNCTION len(x text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT length(rtrim(x)) $$;
CREATE OR REPLACE FUNCTION charindex(a text, b text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT strpos(b, a) $$;
CREATE OR REPLACE FUNCTION tsql_concat(a text, b text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT a || b $$;

-- String + string (T-SQL concatenation; NULL + x is NULL as in SQL Server).
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = tsql_concat);
  END IF;
END $$;
