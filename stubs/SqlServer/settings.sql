-- Stand-in for the SQL Server settings database (AuthoritySwapper.Settings): the objects the jobs
-- call, for PostgreSQL. The SQL Server stand-in hands each stored procedure call to the function of
-- the same name. psql variable scheduler_port: the job scheduler stand-in's port.
SET client_min_messages = warning;
DROP FUNCTION IF EXISTS spSelectDevices();
DROP FUNCTION IF EXISTS spSelectDevice(uuid);
DROP TABLE IF EXISTS Devices;

CREATE TABLE Devices (
    DeviceId uuid PRIMARY KEY,
    Name varchar(50) NOT NULL,
    Address varchar(255) NOT NULL,
    Port integer NOT NULL,
    Description varchar(255) NOT NULL DEFAULT '',
    TimeoutConnect integer NOT NULL,
    TimeoutRead integer NOT NULL,
    TimeZoneId varchar(100),
    UsePool boolean NOT NULL,
    MaxPoolSize integer NOT NULL,
    MinPoolSize integer NOT NULL
);

CREATE FUNCTION spSelectDevices()
RETURNS TABLE ("DeviceId" uuid, "Name" varchar, "Address" varchar, "Port" integer, "Description" varchar,
    "TimeoutConnect" integer, "TimeoutRead" integer, "TimeZoneId" varchar, "UsePool" boolean,
    "MaxPoolSize" integer, "MinPoolSize" integer)
LANGUAGE sql STABLE AS $$
    SELECT DeviceId, Name, Address, Port, Description, TimeoutConnect, TimeoutRead, TimeZoneId, UsePool,
        MaxPoolSize, MinPoolSize
    FROM Devices ORDER BY Name
$$;

CREATE FUNCTION spSelectDevice(DeviceId uuid)
RETURNS TABLE ("DeviceId" uuid, "Name" varchar, "Address" varchar, "Port" integer, "Description" varchar,
    "TimeoutConnect" integer, "TimeoutRead" integer, "TimeZoneId" varchar, "UsePool" boolean,
    "MaxPoolSize" integer, "MinPoolSize" integer)
LANGUAGE sql STABLE AS $$
    SELECT d.DeviceId, d.Name, d.Address, d.Port, d.Description, d.TimeoutConnect, d.TimeoutRead, d.TimeZoneId,
        d.UsePool, d.MaxPoolSize, d.MinPoolSize
    FROM Devices d WHERE d.DeviceId = spSelectDevice.DeviceId
$$;

INSERT INTO Devices VALUES
    ('6f1c2b4e-8d3a-4c5b-9e7f-0a1b2c3d4e5f', 'Production', '127.0.0.1', :scheduler_port,
     'Job scheduler stand-in on this machine', 20000, 15000, 'UTC', false, 10, 2),
    ('0d9e8f7a-6b5c-4d3e-8f2a-1b0c9d8e7f6a', 'Test', '127.0.0.1', 1,
     'A device nothing answers on', 5000, 5000, NULL, false, 10, 2);
