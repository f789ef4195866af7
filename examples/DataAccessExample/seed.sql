-- Example rows for DataAccessExample: a user with one program permission, the check switched on,
-- a repository value for all users and one for anna, and two system parameters.
INSERT INTO SYS_REGISTRY VALUES ('SYS_PERMS', 'CHECK', '1');
INSERT INTO SYS_USER VALUES (1, 'anna');
INSERT INTO SYS_PROG VALUES (10, 'P', 'ORDERS');
INSERT INTO SYS_USER_PERMS VALUES (1, 10, 1);
INSERT INTO SYS_REPOSITORY VALUES (1, 'APP', 'UI', 'COLOR', '__ALL_USERS__', 'blue', 1), (1, 'APP', 'UI', 'COLOR', 'anna', 'red', 1);
INSERT INTO SYS_PARAM VALUES ('MAIL', 'HOST', 'Mail server', 'localhost', 'mail.example.test'), ('MAIL', 'PORT', 'Port', '25', '587');
