-- Schema of the DCI database (connection string DCISQLiteDB): its upload queue and precheck events, and the
-- Equipment and Plant tables that the time-zone lookup of the DCI queue reads. Created like DXServiceDB.sql.
CREATE TABLE IF NOT EXISTS [UploadQueue] ([clientGuid] TEXT, [message] TEXT, [response] TEXT, [status] TEXT, [protocolVersion] TEXT, [createdOn] DATETIME, [sendTries] INTEGER);
CREATE TABLE IF NOT EXISTS [DCIPrecheckEvent] ([dciPrecheckEventId] INTEGER PRIMARY KEY, [equipmentId] INTEGER, [timeStamp] DATETIMEOFFSET, [clientGUID] TEXT, [associatedId] TEXT, [precheckType] TEXT);
CREATE TABLE IF NOT EXISTS [DCIPrecheckValue] ([dciPrecheckValueId] INTEGER PRIMARY KEY, [dciPrecheckEventId] INTEGER, [name] TEXT, [value] TEXT);
CREATE TABLE IF NOT EXISTS [Equipment] ([equipmentID] INTEGER, [equipmentGroupId] INTEGER, [plantId] INTEGER, [equipmentName] TEXT, [licenseLevel] TEXT, [activePartNumberID] INTEGER, [startup] TEXT, [deSettingTimeFrame] INTEGER, [deSettingExcludeLessThan] REAL, [activeProgramNumber] TEXT, [dxServiceHostName] TEXT, [dxServiceHostPort] INTEGER);
CREATE TABLE IF NOT EXISTS [Plant] ([plantId] INTEGER, [plantName] TEXT, [plantIdentifier] TEXT, [timeZone] TEXT, [timeZoneWeb] TEXT);
