-- The second save database: stage records from 35 on.
CREATE TABLE playtable2 (id INTEGER PRIMARY KEY AUTOINCREMENT, mapid INTEGER, record INTEGER, canplay INTEGER, clearmap INTEGER, starcount INTEGER, laptime REAL);
INSERT INTO playtable2 VALUES
(35, 35, 0, 0, 0, 0, 0);
