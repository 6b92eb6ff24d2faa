-- INFO.db: install record, the files the install copies into the data folder, the product list.
-- "replace" files are overwritten at each install; USERDATA.db is only extended ("update"),
-- so saved connections, configurations and alarm history survive a reinstall.
CREATE TABLE install_info (id INTEGER PRIMARY KEY, sw_version TEXT, date_time TEXT);
CREATE TABLE db_files (id INTEGER PRIMARY KEY, file_name TEXT, install_type TEXT);
CREATE TABLE products (id INTEGER PRIMARY KEY, name TEXT, base_name TEXT, db_name TEXT, latest INTEGER);

INSERT INTO db_files (file_name, install_type) VALUES ('INFO.db', 'replace'), ('SERVO.db', 'replace'),
    ('SERVO8E.db', 'replace'), ('USERDATA.db', 'update');
-- Names are the DriveProductModel names with '_' -> '-'; latest = 0 lists the product.
INSERT INTO products (name, base_name, db_name, latest) VALUES ('ISA-7', 'SERVO.db', '--', 0),
    ('ISA-7X', 'SERVO.db', '--', 0), ('ISA-8E', 'SERVO8E.db', '--', 0);
