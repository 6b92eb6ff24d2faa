-- SERVO.db: reference data of the ISA-7 and ISA-7X drives (products.base_name in INFO.db).
-- Codes "Px-nn"; addr_mapped = group base (PA 0x0000, PB 0x0100 .. PJ 0x0800, PP 0x0C00, PR 0x0D00) + 2 * nn;
-- monitor block at 0x2000.
-- Built by Database.targets: sqlite3 SERVO.db < SERVO.sql, run in this folder (for .read).

CREATE TEMP TABLE cfg (sep TEXT, digits INTEGER, monitor_base INTEGER);
INSERT INTO cfg VALUES ('-', 2, 8192);

-- PA PB PC PD PE PF, the MSC groups PG (87), PH (100), PJ (36) as MSCForm reads them, PP, PR.
CREATE TEMP TABLE grp_range (grp_id INTEGER, first INTEGER, last INTEGER, base INTEGER);
INSERT INTO grp_range VALUES (1, 0, 29, 0x0000), (2, 0, 49, 0x0100), (3, 0, 29, 0x0200), (4, 0, 49, 0x0300), (5, 0, 19, 0x0400),
    (6, 0, 19, 0x0500), (7, 0, 86, 0x0600), (8, 0, 99, 0x0700), (9, 0, 35, 0x0800), (10, 0, 79, 0x0C00), (11, 0, 19, 0x0D00);

CREATE TEMP TABLE named (code TEXT, abbr TEXT, descr TEXT, unit TEXT, minv TEXT, maxv TEXT, fmt TEXT, def TEXT, mode TEXT, cat TEXT, opt TEXT);
INSERT INTO named VALUES
    ('PA-00', 'CtrlMode', 'Control mode', '', '0', '2', 'DEC', '0', '', '1', '0: position, 1: speed, 2: torque.'),
    ('PA-21', 'RespLvl', 'Auto-tuning response level', '', '1', '40', 'DEC', '15', 'P,S', '1,2', NULL),
    ('PB-03', 'JogAcc', 'JOG acceleration time', 'ms', '0', '10000', 'DEC', '200', '', '5', NULL),
    ('PB-04', 'JogDec', 'JOG deceleration time', 'ms', '0', '10000', 'DEC', '200', '', '5', NULL),
    ('PB-05', 'JogSCrv', 'JOG S-curve time', 'ms', '0', '1000', 'DEC', '0', '', '5', NULL),
    ('PB-12', 'NtchF1', 'Notch filter 1 frequency', 'Hz', '0', '5000', 'DEC', '5000', 'P,S', '3', NULL),
    ('PB-13', 'NtchD1', 'Notch filter 1 depth', 'dB', '0', '40', 'DEC', '0', 'P,S', '3', NULL),
    ('PB-14', 'NtchF2', 'Notch filter 2 frequency', 'Hz', '0', '5000', 'DEC', '5000', 'P,S', '3', NULL),
    ('PB-15', 'NtchD2', 'Notch filter 2 depth', 'dB', '0', '40', 'DEC', '0', 'P,S', '3', NULL),
    ('PB-18', 'TqFlt', 'Torque command filter time', '0.01ms', '0', '2500', 'DEC', '80', 'P,S,T', '3', NULL),
    ('PB-19', 'SpdFbFlt', 'Speed feedback filter frequency', 'Hz', '0', '10000', 'DEC', '2500', 'P,S', '3', NULL),
    ('PB-20', 'PosGain', 'Position loop gain', 'rad/s', '0', '2000', 'DEC', '35', 'P', '2', NULL),
    ('PB-24', 'SpdGain', 'Speed loop gain', 'rad/s', '0', '5000', 'DEC', '200', 'P,S', '2', NULL),
    ('PB-26', 'SpdIntG', 'Speed integral gain', 'rad/s', '0', '1000', 'DEC', '20', 'P,S', '2', NULL),
    ('PB-28', 'SpdIntG2', 'Second speed integral gain', 'rad/s', '0', '1000', 'DEC', '20', 'P,S', '2', NULL),
    ('PB-35', 'InertRt', 'Load inertia ratio', '0.1x', '0', '1000', 'DEC', '10', 'P,S', '2', NULL),
    ('PB-36', 'VibFrq', 'Vibration suppression frequency', 'Hz', '0', '2000', 'DEC', '0', 'P', '3', NULL),
    ('PB-37', 'VibGain', 'Vibration suppression gain', '', '0', '100', 'DEC', '0', 'P', '3', NULL),
    ('PB-45', 'NtchW1', 'Notch filter 1 width', '', '0', '20', 'DEC', '2', 'P,S', '3', NULL),
    ('PB-46', 'NtchW2', 'Notch filter 2 width', '', '0', '20', 'DEC', '2', 'P,S', '3', NULL),
    ('PD-06', 'DISwCtl', 'Digital input source', '', '0', '1', 'DEC', '0', '', '4', '0: terminals, 1: software (forced inputs).'),
    ('PD-30', 'JogSpd', 'JOG speed', 'rpm', '0', '6000', 'DEC', '100', '', '5', NULL),
    ('PD-31', 'DOStat', 'Digital output status', '', '0x0000', '0x003F', 'HEX', '0x0000', '', '4', 'Bit n = DO n+1.'),
    ('PD-32', 'DIStat', 'Digital input status', '', '0x0000', '0x01FF', 'HEX', '0x0000', '', '4', 'Bit n = DI n+1.'),
    ('PD-44', 'DOSwCtl', 'Digital output source', '', '0', '10', 'DEC', '0', '', '4', '6: software (forced outputs).'),
    ('PP-66', 'MscSup', 'Multi-step control support', '', '0', '1', 'DEC', '0', '', '', '1: supported.'),
    ('PP-77', 'ProdCode', 'Product code', '', '0x00000000', '0xFFFFFFFF', 'HEX', '0x00000000', '', '', NULL),
    ('PP-78', 'FuncMask', 'Function mask', '', '0x00000000', '0xFFFFFFFF', 'HEX', '0x00000000', '', '', NULL);
-- PC-01..PC-09 input and PC-10..PC-15 output functions (low byte function code, bit 8 logic).
INSERT INTO named
WITH RECURSIVE k (n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM k WHERE n < 15)
SELECT printf('PC-%02d', n), CASE WHEN n < 10 THEN 'DI' || n ELSE 'DO' || (n - 9) END,
    CASE WHEN n < 10 THEN 'DI' || n || ' function' ELSE 'DO' || (n - 9) || ' function' END, '', '0x0000',
    CASE WHEN n < 10 THEN '0x011E' ELSE '0x010F' END, 'HEX', printf('0x%04X', CASE WHEN n < 10 THEN n ELSE n - 9 END), '', '4', NULL
FROM k;

CREATE TEMP TABLE osc (code TEXT);
INSERT INTO osc VALUES ('PB-18'), ('PB-20'), ('PB-24'), ('PB-26'), ('PB-35');

.read reference.sql
