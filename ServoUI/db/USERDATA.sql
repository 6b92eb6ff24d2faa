-- USERDATA.db: the user's saved connections and configurations, alarm history. No rows; the
-- program writes its own. Column order matters: the code reads connections[3] and configuration[2].
CREATE TABLE connections (id INTEGER PRIMARY KEY, product_id INTEGER, saved_name TEXT, connection_parameters TEXT,
    default_connection TEXT, created_at TEXT, updated_at TEXT);
CREATE TABLE configuration (id INTEGER PRIMARY KEY, saved_name TEXT, config_info TEXT, is_default TEXT, created_at TEXT, updated_at TEXT);
CREATE TABLE alarm_history (id INTEGER PRIMARY KEY, alarm_time TEXT, alarm_code TEXT);
CREATE TABLE signal_profiles (id INTEGER PRIMARY KEY);
CREATE TABLE signal_values (id INTEGER PRIMARY KEY);
CREATE TABLE auto_tuning (id INTEGER PRIMARY KEY);
