-- Reference data shared by SERVO.sql (ISA-7 / ISA-7X) and SERVO8E.sql (ISA-8E). Those files fill
-- these temporary tables and then run ".read reference.sql":
--   cfg(sep, digits, monitor_base)              code = group || sep || number padded to digits
--   grp_range(grp_id, first, last, base)        parameter numbers per group (group ids below);
--                                               addr_mapped = base + 2 * number
--   named(code, abbr, descr, unit, minv, maxv, fmt, def, mode, cat, opt)
--                                               parameters with their own text and range
--   osc(code)                                   parameters the scope's editor tab lists
-- Ids are shared: parameters.id = product_parameters.id = .parameter_id = parameter_options.id =
-- .product_parameter_id, and parameter_groups.category_id = parameter_groups.id (the joins need it).

CREATE TABLE language_cids (id INTEGER PRIMARY KEY, cid INTEGER, language TEXT, font TEXT);
CREATE TABLE multilanguage_strings (id INTEGER PRIMARY KEY, cid TEXT, object_type TEXT, object_id INTEGER, string_value TEXT);
CREATE TABLE products (id INTEGER PRIMARY KEY, product TEXT, product_series TEXT);
CREATE TABLE parameter_category (id INTEGER PRIMARY KEY, category TEXT);
CREATE TABLE parameter_categories (id INTEGER PRIMARY KEY, category_name TEXT);
CREATE TABLE parameter_groups (id INTEGER PRIMARY KEY, "group" TEXT, category_id INTEGER, reserved INTEGER);
CREATE TABLE parameters (id INTEGER PRIMARY KEY, parameter_group_id INTEGER, parameter_group_code TEXT, abbr_name TEXT,
    category_id TEXT, mode TEXT, unit TEXT, unit_convert TEXT, addr_mapped TEXT);
CREATE TABLE product_parameters (id INTEGER PRIMARY KEY, product_id INTEGER, parameter_id INTEGER, reserved INTEGER);
CREATE TABLE parameter_options (id INTEGER PRIMARY KEY, product_parameter_id INTEGER, option_value TEXT, default_value TEXT);
CREATE TABLE parameters_mask (id INTEGER PRIMARY KEY, ref_parameter_id INTEGER, mask_value TEXT);
CREATE TABLE parameters_mask_options (id INTEGER PRIMARY KEY, ref_mask_id INTEGER, option_value TEXT);
CREATE TABLE monitor_parameters (id INTEGER PRIMARY KEY, param_code TEXT, unit TEXT, unit_convert TEXT, option_value TEXT,
    addr_mapped TEXT, reserved INTEGER, brief TEXT);
CREATE TABLE alarm_information (id INTEGER PRIMARY KEY, alarm_code TEXT, alarm_abbr TEXT, priority TEXT, reserved INTEGER);
CREATE TABLE di_parameters (id INTEGER PRIMARY KEY, abbr TEXT, code TEXT);
CREATE TABLE do_parameters (id INTEGER PRIMARY KEY, abbr TEXT, code TEXT);
CREATE TABLE hsc_parameters (id INTEGER PRIMARY KEY, description TEXT, unit TEXT, address TEXT);
CREATE TABLE osc_edit_parameter (id INTEGER PRIMARY KEY, param_name TEXT);

INSERT INTO language_cids (cid, language, font) VALUES (1033, 'ENGLISH', 'Calibri,9pt');
INSERT INTO products (product, product_series) VALUES ('ISA-7', 'ISA'), ('ISA-7X', 'ISA'), ('ISA-8E', 'ISA');

-- Function categories ("List by function"); ids stay below 10 because parameters.category_id is
-- matched with LIKE '%id%'.
INSERT INTO parameter_category VALUES (1, 'Basic'), (2, 'Gain'), (3, 'Filter'), (4, 'Digital I/O'), (5, 'Motion'),
    (6, 'Communication'), (7, 'Multi-step control');

CREATE TEMP TABLE grp (id INTEGER PRIMARY KEY, code TEXT, name TEXT, cat TEXT);
INSERT INTO grp VALUES (1, 'PA', 'Basic settings', '1'), (2, 'PB', 'Gain and filter', '2'), (3, 'PC', 'Digital I/O', '4'),
    (4, 'PD', 'Extended settings', '5'), (5, 'PE', 'Position control', '5'), (6, 'PF', 'Communication', '6'),
    (7, 'PG', 'Multi-step control', '7'), (8, 'PH', 'Multi-step path table', '7'), (9, 'PJ', 'Multi-step I/O', '7'),
    (10, 'PP', 'Factory settings', ''), (11, 'PR', 'Engineering settings', '');

INSERT INTO parameter_groups SELECT id, code, id, 0 FROM grp WHERE id IN (SELECT grp_id FROM grp_range);

CREATE TEMP TABLE gen AS
WITH RECURSIVE n (rid, grp_id, nn, last, base) AS (
    SELECT rowid, grp_id, first, last, base FROM grp_range
    UNION ALL SELECT rid, grp_id, nn + 1, last, base FROM n WHERE nn < last)
SELECT g.id AS grp_id, n.nn AS nn, g.code || c.sep || printf('%0*d', c.digits, n.nn) AS code,
    printf('0x%04X', n.base + 2 * n.nn) AS addr, g.name AS name, g.cat AS cat
FROM n JOIN grp g ON g.id = n.grp_id, cfg c;

INSERT INTO parameters (parameter_group_id, parameter_group_code, abbr_name, category_id, mode, unit, unit_convert, addr_mapped)
SELECT g.grp_id, g.code, COALESCE(m.abbr, replace(replace(g.code, '-', ''), '.', '')), COALESCE(m.cat, g.cat),
    COALESCE(m.mode, ''), COALESCE(m.unit, ''), '1', g.addr
FROM gen g LEFT JOIN named m ON m.code = g.code ORDER BY g.grp_id, g.nn;

INSERT INTO product_parameters SELECT id, 1, id, 0 FROM parameters;
DELETE FROM parameter_category WHERE NOT EXISTS (SELECT 1 FROM parameters p WHERE p.category_id LIKE '%' || parameter_category.id || '%');
INSERT INTO parameter_categories SELECT id, category FROM parameter_category;
INSERT INTO parameter_options
SELECT p.id, p.id, printf('"%s"..."%s":%s', COALESCE(m.minv, '0'), COALESCE(m.maxv, '1000'), COALESCE(m.fmt, 'DEC')), COALESCE(m.def, '0')
FROM parameters p LEFT JOIN named m ON m.code = p.parameter_group_code;

INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'parameters', p.id, COALESCE(m.descr, g.name || ' item ' || g.nn)
FROM parameters p JOIN gen g ON g.code = p.parameter_group_code LEFT JOIN named m ON m.code = p.parameter_group_code;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'parameter_options', o.id, COALESCE(m.opt, 'Range ' || replace(substr(o.option_value, 1, instr(o.option_value, ':') - 1), '"', '')
    || ', default ' || o.default_value || '.')
FROM parameter_options o JOIN parameters p ON p.id = o.id LEFT JOIN named m ON m.code = p.parameter_group_code;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'parameter_groups', g.id, grp.name FROM parameter_groups g JOIN grp ON grp.id = g.id;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'parameter_categories', id, category_name FROM parameter_categories;

-- Bit masks of the digital input / output function parameters (detail popup).
CREATE TEMP TABLE mask_def (io TEXT, mask_value TEXT, descr TEXT, option_value TEXT, option_descr TEXT);
INSERT INTO mask_def VALUES ('DI', '0x00FF', 'Input function', '00-1E', 'Function code, see the DI function list'),
    ('DI', '0x0F00', 'Input logic', '0', 'Active when the contact is closed'),
    ('DI', '0x0F00', 'Input logic', '1', 'Active when the contact is open'),
    ('DO', '0x00FF', 'Output function', '00-0F', 'Function code, see the DO function list'),
    ('DO', '0x0F00', 'Output logic', '0', 'Contact closes when the function is on'),
    ('DO', '0x0F00', 'Output logic', '1', 'Contact opens when the function is on');
CREATE TEMP TABLE dio_par AS SELECT p.id AS id, substr(m.abbr, 1, 2) AS io FROM parameters p
    JOIN named m ON m.code = p.parameter_group_code WHERE m.abbr GLOB 'D[IO][0-9]*';
INSERT INTO parameters_mask (ref_parameter_id, mask_value)
SELECT DISTINCT x.id, d.mask_value FROM dio_par x JOIN mask_def d ON d.io = x.io ORDER BY x.id, d.mask_value;
INSERT INTO parameters_mask_options (ref_mask_id, option_value)
SELECT k.id, d.option_value FROM parameters_mask k JOIN dio_par x ON x.id = k.ref_parameter_id
    JOIN mask_def d ON d.io = x.io AND d.mask_value = k.mask_value ORDER BY k.id, d.option_value;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT DISTINCT '1033', 'parameters_mask', k.id, d.descr FROM parameters_mask k JOIN dio_par x ON x.id = k.ref_parameter_id
    JOIN mask_def d ON d.io = x.io AND d.mask_value = k.mask_value;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'parameters_mask_options', o.id, d.option_descr FROM parameters_mask_options o
    JOIN parameters_mask k ON k.id = o.ref_mask_id JOIN dio_par x ON x.id = k.ref_parameter_id
    JOIN mask_def d ON d.io = x.io AND d.mask_value = k.mask_value AND d.option_value = o.option_value;

-- Monitor block (cfg.monitor_base): two alarm dwords (high half first), then the values, ascending.
CREATE TEMP TABLE mon (off INTEGER, code TEXT, unit TEXT, minv TEXT, maxv TEXT, reserved INTEGER, brief TEXT, descr TEXT);
INSERT INTO mon VALUES (0, 'AlmH', 'N/A', '0x00000000', '0xFFFFFFFF', 1, 'N/A', 'Alarm word, alarms 32-63'),
    (2, 'AlmL', 'N/A', '0x00000000', '0xFFFFFFFF', 1, 'N/A', 'Alarm word, alarms 1-31'),
    (4, 'FbSpd', 'rpm', '-6000', '6000', 0, 'Feedback speed', 'Motor feedback speed'),
    (6, 'CmdSpd', 'rpm', '-6000', '6000', 0, 'Command speed', 'Speed command'),
    (8, 'FbPos', 'pulse', '-2147483648', '2147483647', 0, 'Feedback position', 'Feedback position'),
    (10, 'CmdPos', 'pulse', '-2147483648', '2147483647', 0, 'Command position', 'Position command'),
    (12, 'PosErr', 'pulse', '-2147483648', '2147483647', 0, 'Position error', 'Position error'),
    (14, 'Torque', '%', '-300', '300', 0, 'Torque', 'Torque output'),
    (16, 'DcBus', 'V', '0', '450', 0, 'DC bus voltage', 'Main circuit DC bus voltage'),
    (18, 'LoadRt', '%', '0', '300', 0, 'Load rate', 'Effective load rate'),
    (20, 'RegenRt', '%', '0', '100', 0, 'Regeneration rate', 'Regeneration load rate'),
    (22, 'Temp', 'C', '-20', '120', 0, 'Drive temperature', 'Drive temperature');
INSERT INTO monitor_parameters (param_code, unit, unit_convert, option_value, addr_mapped, reserved, brief)
SELECT code, unit, '1', printf('"%s"..."%s":%s', minv, maxv, CASE WHEN maxv LIKE '0x%' THEN 'HEX' ELSE 'DEC' END), printf('0x%04X', c.monitor_base + off), reserved, brief
FROM mon, cfg c ORDER BY off;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'monitor_parameters', p.id, m.descr FROM monitor_parameters p JOIN mon m ON m.code = p.param_code;

-- Alarms: id = bit number in the 64-bit alarm word.
CREATE TEMP TABLE alm (id INTEGER, abbr TEXT, priority TEXT, descr TEXT);
INSERT INTO alm VALUES (1, 'OC', '1', 'Over current'), (2, 'OV', '1', 'DC bus over voltage'), (3, 'UV', '2', 'DC bus under voltage'),
    (4, 'OL', '2', 'Motor overload'), (5, 'RGE', '2', 'Regeneration error'), (6, 'OS', '1', 'Over speed'),
    (7, 'PE', '2', 'Excessive position error'), (8, 'ENC', '1', 'Encoder error'), (9, 'OH', '2', 'Drive over temperature'),
    (10, 'PL', '2', 'Main power phase loss'), (11, 'MEM', '1', 'Parameter memory error'), (12, 'COM', '3', 'Communication error'),
    (13, 'EMG', '3', 'Emergency stop input active'), (14, 'PLS', '3', 'Positive limit reached'),
    (15, 'NLS', '3', 'Negative limit reached'), (16, 'SWL', '3', 'Software position limit reached'),
    (32, 'MSC', '3', 'Multi-step control sequence error'), (33, 'WDT', '1', 'Control watchdog timeout');
INSERT INTO alarm_information SELECT id, printf('AL-%03d', id), abbr, priority, 0 FROM alm;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value) SELECT '1033', 'alarm_information', id, descr FROM alm;

-- Digital input / output functions: code = '0x' + two hex digits = the low byte of a PC function
-- parameter; ids up to 27 (DI) and 13 (DO) are listed without MSC, the rest only with MSC.
CREATE TEMP TABLE dio (io TEXT, abbr TEXT, descr TEXT);
INSERT INTO dio VALUES ('DI', 'NONE', 'Disabled'), ('DI', 'SON', 'Servo on'), ('DI', 'ARST', 'Alarm reset'),
    ('DI', 'PCLR', 'Clear position error'), ('DI', 'ZCLAMP', 'Zero speed clamp'), ('DI', 'CMDINV', 'Invert command'),
    ('DI', 'CTRG', 'Position command trigger'), ('DI', 'TQLM', 'Torque limit enable'), ('DI', 'SPDLM', 'Speed limit enable'),
    ('DI', 'POS0', 'Position select bit 0'), ('DI', 'POS1', 'Position select bit 1'), ('DI', 'POS2', 'Position select bit 2'),
    ('DI', 'SPD0', 'Speed select bit 0'), ('DI', 'SPD1', 'Speed select bit 1'), ('DI', 'TCM0', 'Torque select bit 0'),
    ('DI', 'TCM1', 'Torque select bit 1'), ('DI', 'S-P', 'Speed / position mode switch'),
    ('DI', 'S-T', 'Speed / torque mode switch'), ('DI', 'T-P', 'Torque / position mode switch'),
    ('DI', 'EMGS', 'Emergency stop'), ('DI', 'NL', 'Negative limit'), ('DI', 'PL', 'Positive limit'),
    ('DI', 'ORGP', 'Home sensor'), ('DI', 'SHOM', 'Start homing'), ('DI', 'GAINUP', 'Gain switch'),
    ('DI', 'JOGU', 'JOG forward'), ('DI', 'JOGD', 'JOG reverse'),
    ('DI', 'MSTART', 'Multi-step start'), ('DI', 'MSTOP', 'Multi-step stop'), ('DI', 'MSTEP0', 'Multi-step select bit 0'),
    ('DI', 'MSTEP1', 'Multi-step select bit 1'),
    ('DO', 'NONE', 'Disabled'), ('DO', 'SRDY', 'Servo ready'), ('DO', 'SON', 'Servo on'), ('DO', 'ZSPD', 'Zero speed'),
    ('DO', 'TSPD', 'Speed reached'), ('DO', 'TPOS', 'Position reached'), ('DO', 'TQL', 'Torque limiting'),
    ('DO', 'ALRM', 'Alarm'), ('DO', 'BRKR', 'Brake release'), ('DO', 'HOME', 'Homing complete'),
    ('DO', 'OLW', 'Overload warning'), ('DO', 'WARN', 'Warning'), ('DO', 'CMDOK', 'Command complete'),
    ('DO', 'MDONE', 'Multi-step done'), ('DO', 'MBUSY', 'Multi-step busy'), ('DO', 'MERR', 'Multi-step error');
INSERT INTO di_parameters (abbr, code) SELECT abbr, printf('0x%02X', rowid - 1) FROM dio WHERE io = 'DI' ORDER BY rowid;
INSERT INTO do_parameters (abbr, code) SELECT abbr, printf('0x%02X', rowid - (SELECT min(rowid) FROM dio WHERE io = 'DO'))
FROM dio WHERE io = 'DO' ORDER BY rowid;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'di_parameters', d.id, x.descr FROM di_parameters d JOIN dio x ON x.io = 'DI' AND x.abbr = d.abbr;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT '1033', 'do_parameters', d.id, x.descr FROM do_parameters d JOIN dio x ON x.io = 'DO' AND x.abbr = d.abbr;

-- High-speed signals (address = signal id sent to the drive, hex byte; unit '-' = none).
INSERT INTO hsc_parameters (description, unit, address) VALUES ('Feedback speed', 'rpm', '01'), ('Command speed', 'rpm', '02'),
    ('Torque', '%', '03'), ('Position error', 'pulse', '04'), ('DC bus voltage', 'V', '05');

INSERT INTO osc_edit_parameter (param_name) SELECT code FROM osc;

-- The program's other two languages (ConfigUserControl picks the culture by these names; the cids
-- are the ones the import writes). No translations are to be had here: their strings are the English.
INSERT INTO language_cids (cid, language, font) VALUES (1028, '繁體中文', 'Arial,9pt'), (2052, '简体中文', 'Arial,9pt');
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT c.cid, m.object_type, m.object_id, m.string_value FROM multilanguage_strings m JOIN language_cids c ON c.cid <> 1033 WHERE m.cid = '1033';
