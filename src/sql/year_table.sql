-- year_table.mdb: u1 semester, stw its first week.
CREATE TABLE time_table (u1 INTEGER PRIMARY KEY, stw INTEGER);
