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
-- are the ones the import writes). Their strings are the English ones translated below.
INSERT INTO language_cids (cid, language, font) VALUES (1028, '繁體中文', 'Microsoft JhengHei,9pt'), (2052, '简体中文', 'Microsoft YaHei,9pt');

-- English -> Traditional (zh-TW, 1028) and Simplified (zh-Hans, 2052) for the fixed texts put in
-- multilanguage_strings above, from this file and from SERVO.sql / SERVO8E.sql (named.descr, named.opt).
CREATE TEMP TABLE tr (en TEXT PRIMARY KEY, tw TEXT NOT NULL, cn TEXT NOT NULL);
-- Groups and categories.
INSERT INTO tr VALUES ('Basic settings', '基本設定', '基本设置'), ('Gain and filter', '增益與濾波器', '增益与滤波器'),
    ('Digital I/O', '數位 I/O', '数字 I/O'), ('Extended settings', '擴充設定', '扩展设置'), ('Position control', '位置控制', '位置控制'),
    ('Communication', '通訊', '通讯'), ('Multi-step control', '多段控制', '多段控制'),
    ('Multi-step path table', '多段路徑表', '多段路径表'), ('Multi-step I/O', '多段控制 I/O', '多段控制 I/O'),
    ('Factory settings', '出廠設定', '出厂设置'), ('Engineering settings', '工程設定', '工程设置'),
    ('Basic', '基本', '基本'), ('Gain', '增益', '增益'), ('Filter', '濾波器', '滤波器'), ('Motion', '運動控制', '运动控制');
-- Parameters with their own text (named.descr) and options (named.opt).
INSERT INTO tr VALUES ('Control mode', '控制模式', '控制模式'),
    ('Auto-tuning response level', '自動調諧響應等級', '自动调谐响应等级'),
    ('JOG acceleration time', '寸動加速時間', '点动加速时间'), ('JOG deceleration time', '寸動減速時間', '点动减速时间'),
    ('JOG S-curve time', '寸動 S 曲線時間', '点动 S 曲线时间'), ('JOG speed', '寸動速度', '点动速度'),
    ('Notch filter 1 frequency', '陷波濾波器 1 頻率', '陷波滤波器 1 频率'), ('Notch filter 1 depth', '陷波濾波器 1 深度', '陷波滤波器 1 深度'),
    ('Notch filter 1 width', '陷波濾波器 1 寬度', '陷波滤波器 1 宽度'), ('Notch filter 2 frequency', '陷波濾波器 2 頻率', '陷波滤波器 2 频率'),
    ('Notch filter 2 depth', '陷波濾波器 2 深度', '陷波滤波器 2 深度'), ('Notch filter 2 width', '陷波濾波器 2 寬度', '陷波滤波器 2 宽度'),
    ('Torque command filter time', '轉矩命令濾波時間', '转矩指令滤波时间'),
    ('Speed feedback filter frequency', '速度回授濾波頻率', '速度反馈滤波频率'),
    ('Position loop gain', '位置迴路增益', '位置环增益'), ('Speed loop gain', '速度迴路增益', '速度环增益'),
    ('Speed integral gain', '速度積分增益', '速度积分增益'), ('Second speed integral gain', '第二速度積分增益', '第二速度积分增益'),
    ('Load inertia ratio', '負載慣量比', '负载惯量比'),
    ('Vibration suppression frequency', '振動抑制頻率', '振动抑制频率'), ('Vibration suppression gain', '振動抑制增益', '振动抑制增益'),
    ('Digital input source', '數位輸入來源', '数字输入来源'), ('Digital output source', '數位輸出來源', '数字输出来源'),
    ('Digital input status', '數位輸入狀態', '数字输入状态'), ('Digital output status', '數位輸出狀態', '数字输出状态'),
    ('Multi-step control support', '多段控制支援', '多段控制支持'), ('Product code', '產品代碼', '产品代码'),
    ('Function mask', '功能遮罩', '功能掩码'),
    ('0: position, 1: speed, 2: torque.', '0：位置，1：速度，2：轉矩。', '0：位置，1：速度，2：转矩。'),
    ('0: terminals, 1: software (forced inputs).', '0：端子，1：軟體（強制輸入）。', '0：端子，1：软件（强制输入）。'),
    ('6: software (forced outputs).', '6：軟體（強制輸出）。', '6：软件（强制输出）。'),
    ('1: supported.', '1：支援。', '1：支持。'),
    ('Bit n = DI n+1.', '位元 n 對應 DI n+1。', '位 n 对应 DI n+1。'), ('Bit n = DO n+1.', '位元 n 對應 DO n+1。', '位 n 对应 DO n+1。');
-- Bit masks of the DI / DO function parameters.
INSERT INTO tr VALUES ('Input function', '輸入功能', '输入功能'), ('Input logic', '輸入邏輯', '输入逻辑'),
    ('Output function', '輸出功能', '输出功能'), ('Output logic', '輸出邏輯', '输出逻辑'),
    ('Function code, see the DI function list', '功能代碼，請參閱 DI 功能一覽表', '功能代码，参见 DI 功能列表'),
    ('Function code, see the DO function list', '功能代碼，請參閱 DO 功能一覽表', '功能代码，参见 DO 功能列表'),
    ('Active when the contact is closed', '接點閉合時有效', '触点闭合时有效'),
    ('Active when the contact is open', '接點斷開時有效', '触点断开时有效'),
    ('Contact closes when the function is on', '功能為 ON 時接點閉合', '功能为 ON 时触点闭合'),
    ('Contact opens when the function is on', '功能為 ON 時接點斷開', '功能为 ON 时触点断开');
-- Monitor values.
INSERT INTO tr VALUES ('Alarm word, alarms 32-63', '警報字組，警報 32-63', '报警字，报警 32-63'),
    ('Alarm word, alarms 1-31', '警報字組，警報 1-31', '报警字，报警 1-31'),
    ('Motor feedback speed', '馬達回授速度', '电机反馈速度'), ('Speed command', '速度命令', '速度指令'),
    ('Feedback position', '回授位置', '反馈位置'), ('Position command', '位置命令', '位置指令'),
    ('Position error', '位置誤差', '位置偏差'), ('Torque output', '轉矩輸出', '转矩输出'),
    ('Main circuit DC bus voltage', '主迴路直流母線電壓', '主回路直流母线电压'), ('Effective load rate', '有效負載率', '有效负载率'),
    ('Regeneration load rate', '回生負載率', '再生负载率'), ('Drive temperature', '驅動器溫度', '驱动器温度');
-- Alarms.
INSERT INTO tr VALUES ('Over current', '過電流', '过电流'), ('DC bus over voltage', '直流母線過電壓', '直流母线过电压'),
    ('DC bus under voltage', '直流母線低電壓', '直流母线欠电压'), ('Motor overload', '馬達過負載', '电机过载'),
    ('Regeneration error', '回生異常', '再生异常'), ('Over speed', '過速度', '超速'),
    ('Excessive position error', '位置誤差過大', '位置偏差过大'), ('Encoder error', '編碼器異常', '编码器异常'),
    ('Drive over temperature', '驅動器過熱', '驱动器过热'), ('Main power phase loss', '主電源欠相', '主电源缺相'),
    ('Parameter memory error', '參數記憶體異常', '参数存储器异常'), ('Communication error', '通訊異常', '通讯异常'),
    ('Emergency stop input active', '緊急停止輸入有效', '紧急停止输入有效'), ('Positive limit reached', '到達正向極限', '到达正向限位'),
    ('Negative limit reached', '到達反向極限', '到达反向限位'),
    ('Software position limit reached', '到達軟體位置極限', '到达软件位置限位'),
    ('Multi-step control sequence error', '多段控制順序異常', '多段控制顺序异常'),
    ('Control watchdog timeout', '控制看門狗逾時', '控制看门狗超时');
-- Digital input / output functions.
INSERT INTO tr VALUES ('Disabled', '停用', '禁用'), ('Servo on', '伺服啟動', '伺服使能'), ('Alarm reset', '警報重設', '报警复位'),
    ('Clear position error', '清除位置誤差', '清除位置偏差'), ('Zero speed clamp', '零速箝位', '零速钳位'),
    ('Invert command', '命令反向', '指令反向'), ('Position command trigger', '位置命令觸發', '位置指令触发'),
    ('Torque limit enable', '轉矩限制啟用', '转矩限制使能'), ('Speed limit enable', '速度限制啟用', '速度限制使能'),
    ('Position select bit 0', '位置選擇位元 0', '位置选择位 0'), ('Position select bit 1', '位置選擇位元 1', '位置选择位 1'),
    ('Position select bit 2', '位置選擇位元 2', '位置选择位 2'), ('Speed select bit 0', '速度選擇位元 0', '速度选择位 0'),
    ('Speed select bit 1', '速度選擇位元 1', '速度选择位 1'), ('Torque select bit 0', '轉矩選擇位元 0', '转矩选择位 0'),
    ('Torque select bit 1', '轉矩選擇位元 1', '转矩选择位 1'),
    ('Speed / position mode switch', '速度 / 位置模式切換', '速度 / 位置模式切换'),
    ('Speed / torque mode switch', '速度 / 轉矩模式切換', '速度 / 转矩模式切换'),
    ('Torque / position mode switch', '轉矩 / 位置模式切換', '转矩 / 位置模式切换'),
    ('Emergency stop', '緊急停止', '紧急停止'), ('Negative limit', '反向極限', '反向限位'), ('Positive limit', '正向極限', '正向限位'),
    ('Home sensor', '原點感測器', '原点传感器'), ('Start homing', '開始原點復歸', '开始回原点'), ('Gain switch', '增益切換', '增益切换'),
    ('JOG forward', '寸動正轉', '点动正转'), ('JOG reverse', '寸動反轉', '点动反转'),
    ('Multi-step start', '多段控制開始', '多段控制开始'), ('Multi-step stop', '多段控制停止', '多段控制停止'),
    ('Multi-step select bit 0', '多段選擇位元 0', '多段选择位 0'), ('Multi-step select bit 1', '多段選擇位元 1', '多段选择位 1'),
    ('Servo ready', '伺服就緒', '伺服准备就绪'), ('Zero speed', '零速度', '零速'), ('Speed reached', '速度到達', '速度到达'),
    ('Position reached', '位置到達', '位置到达'), ('Torque limiting', '轉矩限制中', '转矩限制中'), ('Alarm', '警報', '报警'),
    ('Brake release', '煞車釋放', '抱闸释放'), ('Homing complete', '原點復歸完成', '回原点完成'),
    ('Overload warning', '過負載警告', '过载警告'), ('Warning', '警告', '警告'), ('Command complete', '命令完成', '指令完成'),
    ('Multi-step done', '多段控制完成', '多段控制完成'), ('Multi-step busy', '多段控制執行中', '多段控制运行中'),
    ('Multi-step error', '多段控制異常', '多段控制异常');

-- Every English row gets both translations: from tr, or by rule for the generated texts ("<group> item <n>",
-- "Range <a>...<b>, default <c>.", "DIn function" / "DOn function"); texts without letters stay as they are.
-- A text with neither stops the build (NOT NULL) instead of staying English.
CREATE TEMP TABLE ml_zh (cid TEXT, object_type TEXT, object_id INTEGER, string_value TEXT NOT NULL);
INSERT INTO ml_zh
WITH e AS (SELECT m.object_type, m.object_id, m.string_value AS s, t.tw, t.cn, instr(m.string_value, ' item ') AS i,
        instr(m.string_value, ', default ') AS d
    FROM multilanguage_strings m LEFT JOIN tr t ON t.en = m.string_value WHERE m.cid = '1033'),
z AS (SELECT object_type, object_id,
    CASE WHEN tw IS NOT NULL THEN tw
        WHEN s NOT GLOB '*[A-Za-z]*' THEN s
        WHEN s GLOB 'D[IO][0-9]* function' THEN replace(s, ' function', ' 功能')
        WHEN s GLOB 'Range *, default *.' THEN '範圍 ' || substr(s, 7, d - 7) || '，預設值 ' || substr(s, d + 10, length(s) - d - 10) || '。'
        WHEN s GLOB '* item [0-9]*' THEN (SELECT g.tw FROM tr g WHERE g.en = substr(s, 1, i - 1)) || ' 第 ' || substr(s, i + 6) || ' 項'
    END AS tw,
    CASE WHEN cn IS NOT NULL THEN cn
        WHEN s NOT GLOB '*[A-Za-z]*' THEN s
        WHEN s GLOB 'D[IO][0-9]* function' THEN replace(s, ' function', ' 功能')
        WHEN s GLOB 'Range *, default *.' THEN '范围 ' || substr(s, 7, d - 7) || '，默认值 ' || substr(s, d + 10, length(s) - d - 10) || '。'
        WHEN s GLOB '* item [0-9]*' THEN (SELECT g.cn FROM tr g WHERE g.en = substr(s, 1, i - 1)) || ' 第 ' || substr(s, i + 6) || ' 项'
    END AS cn FROM e)
SELECT '1028', object_type, object_id, tw FROM z UNION ALL SELECT '2052', object_type, object_id, cn FROM z;
INSERT INTO multilanguage_strings (cid, object_type, object_id, string_value)
SELECT cid, object_type, object_id, string_value FROM ml_zh ORDER BY rowid;
