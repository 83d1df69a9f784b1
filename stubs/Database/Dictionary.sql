-- Stand-in for what the real Oracle database already holds and the site only reads
-- (SQLite): the procedures dictionary, the calendar dmn_calendar, and sample archivers.
create table all_procedures (
  owner VARCHAR2(128),
  object_name VARCHAR2(128),
  procedure_name VARCHAR2(128),
  object_type VARCHAR2(23)
);
insert into all_procedures values ('LOADER', 'LOAD_CLIENTS', null, 'PROCEDURE');
insert into all_procedures values ('LOADER', 'LOAD_RATES', null, 'PROCEDURE');
insert into all_procedures values ('LOADER', 'PKG_LOAD', null, 'PACKAGE');
insert into all_procedures values ('LOADER', 'PKG_LOAD', 'LOAD_ACCOUNTS', 'PACKAGE');
insert into all_procedures values ('LOADER', 'PKG_LOAD', 'LOAD_PAYMENTS', 'PACKAGE');

-- One row a day, 2020 to 2030; week_day 1 is Monday.
create table dmn_calendar (
  cal_date DATE,
  year_num NUMBER,
  month_num NUMBER,
  month_day NUMBER,
  week_day NUMBER,
  work_day NUMBER
);
with recursive d(x) as (select '2020-01-01' union all select date(x, '+1 day') from d where x < '2030-12-31')
insert into dmn_calendar
select x, cast(strftime('%Y', x) as integer), cast(strftime('%m', x) as integer), cast(strftime('%d', x) as integer),
       (cast(strftime('%w', x) as integer) + 6) % 7 + 1,
       case when strftime('%w', x) in ('0', '6') then 0 else 1 end
from d;

insert into archivators values (1, '7z', 'x -y -o{dir} {file}');
insert into archivators values (2, 'zip', '-o {file} -d {dir}');
