-- The site's own tables (Oracle; also runs on the SQLite stand-in).
create table loaders (
  id NUMBER primary key,
  name VARCHAR2(100) not null,
  path VARCHAR2(1000),
  execute_user VARCHAR2(100),
  execute_password VARCHAR2(1000),
  created_date DATE,
  created_user VARCHAR2(100),
  id_archive NUMBER,
  archive_string_ind VARCHAR2(1000),
  procedures VARCHAR2(200),
  isactive VARCHAR2(10),
  dir_templatedate1 VARCHAR2(50),
  dir_templatetextbetweend1d2 VARCHAR2(200),
  dir_templatedate2 VARCHAR2(50),
  dir_templatetextbetweend2d3 VARCHAR2(200),
  dir_templatedate3 VARCHAR2(50),
  txtdestfile VARCHAR2(200),
  file_templatedate1 VARCHAR2(50),
  file_templatetextbetweend1d2 VARCHAR2(200),
  file_templatedate2 VARCHAR2(50),
  file_templatetextbetweend2d3 VARCHAR2(200),
  file_templatedate3 VARCHAR2(50),
  isarchive VARCHAR2(10),
  schedlselect VARCHAR2(50),
  send_teschedl_hours NUMBER,
  send_teschedl_minutes NUMBER,
  schedlWeek VARCHAR2(100),
  schedlMonthWorkDay VARCHAR2(100),
  schedlMonthDay NUMBER,
  stInterval_hours NUMBER,
  stInterval_minutes NUMBER,
  selfiletype VARCHAR2(50),
  what_date VARCHAR2(1000)
);

create table mails (
  id NUMBER primary key,
  mail VARCHAR2(200) not null
);

create table loader_mails (
  loader_id NUMBER not null,
  mail_id NUMBER not null
);

create table archivators (
  id NUMBER primary key,
  name VARCHAR2(100) not null,
  options VARCHAR2(1000)
);

create table load_log (
  id NUMBER primary key,
  name_id NUMBER not null,
  status VARCHAR2(20),
  num_rows NUMBER,
  message VARCHAR2(4000),
  user_name VARCHAR2(100),
  testingfileinput VARCHAR2(1000),
  testingdatepath DATE,
  testingdatefile DATE,
  start_time DATE,
  finish_time DATE
);

create table load_log_messages (
  mes_id NUMBER primary key,
  log_id NUMBER not null,
  mes_time DATE,
  message VARCHAR2(4000)
);
