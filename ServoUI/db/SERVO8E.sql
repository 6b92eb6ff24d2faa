-- SERVO8E.db: reference data of the ISA-8E drive. Its name contains "8", which makes the code
-- read alarm priorities. Codes "Px.nnn"; addr_mapped = group base (PA 0x0000, PB 0x0800, PC 0x1000,
-- PD 0x1800) + 2 * nnn; monitor block at 0x9000. Built by Database.targets: sqlite3 SERVO8E.db < SERVO8E.sql.

CREATE TEMP TABLE cfg (sep TEXT, digits INTEGER, monitor_base INTEGER);
INSERT INTO cfg VALUES ('.', 3, 36864);

CREATE TEMP TABLE grp_range (grp_id INTEGER, first INTEGER, last INTEGER, base INTEGER);
INSERT INTO grp_range VALUES (1, 0, 19, 0x0000), (1, 200, 209, 0x0000), (1, 300, 304, 0x0000), (2, 0, 19, 0x0800),
    (2, 100, 124, 0x0800), (3, 0, 9, 0x1000), (3, 100, 109, 0x1000), (4, 0, 9, 0x1800), (4, 100, 109, 0x1800), (4, 200, 209, 0x1800);

CREATE TEMP TABLE named (code TEXT, abbr TEXT, descr TEXT, unit TEXT, minv TEXT, maxv TEXT, fmt TEXT, def TEXT, mode TEXT, cat TEXT, opt TEXT);
INSERT INTO named VALUES
    ('PA.000', 'CtrlMode', 'Control mode', '', '0', '2', 'DEC', '0', '', '1', '0: position, 1: speed, 2: torque.'),
    ('PA.016', 'DOSwCtl', 'Digital output source', '', '0', '10', 'DEC', '0', '', '4', '6: software (forced outputs).'),
    ('PA.200', 'JogSpd', 'JOG speed', 'rpm', '0', '6000', 'DEC', '100', '', '5', NULL),
    ('PA.300', 'TqFlt', 'Torque command filter time', '0.01ms', '0', '2500', 'DEC', '80', 'P,S,T', '3', NULL),
    ('PB.000', 'PosGain', 'Position loop gain', 'rad/s', '0', '2000', 'DEC', '35', 'P', '2', NULL),
    ('PB.001', 'SpdGain', 'Speed loop gain', 'rad/s', '0', '5000', 'DEC', '200', 'P,S', '2', NULL),
    ('PB.002', 'SpdIntG', 'Speed integral gain', 'rad/s', '0', '1000', 'DEC', '20', 'P,S', '2', NULL),
    ('PB.012', 'SpdIntG2', 'Second speed integral gain', 'rad/s', '0', '1000', 'DEC', '20', 'P,S', '2', NULL),
    ('PB.013', 'InertRt', 'Load inertia ratio', '0.1x', '0', '1000', 'DEC', '10', 'P,S', '2', NULL),
    ('PB.019', 'SpdFbFlt', 'Speed feedback filter frequency', 'Hz', '0', '10000', 'DEC', '2500', 'P,S', '3', NULL),
    ('PB.101', 'RespLvl', 'Auto-tuning response level', '', '1', '40', 'DEC', '15', 'P,S', '1,2', NULL),
    ('PB.110', 'VibFrq', 'Vibration suppression frequency', 'Hz', '0', '2000', 'DEC', '0', 'P', '3', NULL),
    ('PB.111', 'VibGain', 'Vibration suppression gain', '', '0', '100', 'DEC', '0', 'P', '3', NULL),
    ('PB.119', 'NtchF1', 'Notch filter 1 frequency', 'Hz', '0', '5000', 'DEC', '5000', 'P,S', '3', NULL),
    ('PB.120', 'NtchW1', 'Notch filter 1 width', '', '0', '20', 'DEC', '2', 'P,S', '3', NULL),
    ('PB.121', 'NtchD1', 'Notch filter 1 depth', 'dB', '0', '40', 'DEC', '0', 'P,S', '3', NULL),
    ('PB.122', 'NtchF2', 'Notch filter 2 frequency', 'Hz', '0', '5000', 'DEC', '5000', 'P,S', '3', NULL),
    ('PB.123', 'NtchW2', 'Notch filter 2 width', '', '0', '20', 'DEC', '2', 'P,S', '3', NULL),
    ('PB.124', 'NtchD2', 'Notch filter 2 depth', 'dB', '0', '40', 'DEC', '0', 'P,S', '3', NULL),
    ('PD.102', 'DIStat', 'Digital input status', '', '0x0000', '0x003F', 'HEX', '0x0000', '', '4', 'Bit n = DI n+1.'),
    ('PD.103', 'DOStat', 'Digital output status', '', '0x0000', '0x0007', 'HEX', '0x0000', '', '4', 'Bit n = DO n+1.'),
    ('PD.201', 'DISwCtl', 'Digital input source', '', '0', '1', 'DEC', '0', '', '4', '0: terminals, 1: software (forced inputs).');
-- PC.000..PC.005 input and PC.100..PC.102 output functions (low byte function code, bit 8 logic).
INSERT INTO named
WITH RECURSIVE k (n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM k WHERE n < 9)
SELECT CASE WHEN n < 7 THEN printf('PC.%03d', n - 1) ELSE printf('PC.%03d', 93 + n) END,
    CASE WHEN n < 7 THEN 'DI' || n ELSE 'DO' || (n - 6) END,
    CASE WHEN n < 7 THEN 'DI' || n || ' function' ELSE 'DO' || (n - 6) || ' function' END, '', '0x0000',
    CASE WHEN n < 7 THEN '0x011E' ELSE '0x010F' END, 'HEX', printf('0x%04X', CASE WHEN n < 7 THEN n ELSE n - 6 END), '', '4', NULL
FROM k;

CREATE TEMP TABLE osc (code TEXT);
INSERT INTO osc VALUES ('PA.300'), ('PB.000'), ('PB.001'), ('PB.002'), ('PB.013');

.read reference.sql

-- V3 signals the code sets itself for FRA (25, 26) and machine analysis (27, 28).
INSERT INTO hsc_parameters (description, unit, address) VALUES ('FRA command', '-', '19'), ('FRA feedback', '-', '1A'),
    ('Analysis command', '-', '1B'), ('Analysis feedback', '-', '1C');
