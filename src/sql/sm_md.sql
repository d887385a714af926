-- sm_md.mdb: the school's weeks, ypone for semester 1 and yptwo for semester 2.
-- pw: week number (the order); pd: dates as "month.day~month.day"; pm: month.
CREATE TABLE ypone (pw INTEGER PRIMARY KEY, pd TEXT, pm INTEGER);
CREATE TABLE yptwo (pw INTEGER PRIMARY KEY, pd TEXT, pm INTEGER);
