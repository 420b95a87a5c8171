-- The tables of the motion database, in the plainest form that SQLite runs.

-- Load.FindByAttributes reads Name at index 6, so the columns keep this order.
CREATE TABLE Load (
    ID INTEGER PRIMARY KEY,
    TransmissionInputRevs INTEGER,
    TransmissionOutputRevs INTEGER,
    Lead DOUBLE,
    IntegralLimitSwitch BIT,
    LoadRatio DOUBLE,
    Name TEXT
);

-- HistoryData reads SerialNum, ImportTime and ImportHistory at indexes 1, 2 and 3.
CREATE TABLE ImportHistory (
    ID INTEGER PRIMARY KEY,
    SerialNum SMALLINT,
    ImportTime DATETIME,
    ImportHistory TEXT
);

CREATE TABLE InductionRotaryMotor (
    ID INTEGER PRIMARY KEY,
    CatalogNumber TEXT,
    MotorFamilies TEXT,
    LoadID INTEGER,
    Frequency DOUBLE,
    FluxCurrent DOUBLE,
    StatorResistance DOUBLE,
    StatorLeakageReactance DOUBLE,
    MagnetizationReactance DOUBLE,
    RotorResistance DOUBLE,
    RotorLeakageReactance DOUBLE,
    RatedTorque DOUBLE,
    TorqueConstant DOUBLE
);

CREATE TABLE InductionLinearMotor (
    ID INTEGER PRIMARY KEY,
    CatalogNumber TEXT,
    MotorFamilies TEXT,
    LoadID INTEGER,
    Frequency DOUBLE,
    FluxCurrent DOUBLE,
    StatorResistance DOUBLE,
    StatorLeakageReactance DOUBLE,
    MagnetizationReactance DOUBLE,
    RotorResistance DOUBLE,
    RotorLeakageReactance DOUBLE,
    RatedForce DOUBLE,
    ForceConstant DOUBLE
);

-- There for the SQLite stand-in only: Jet reads ImportTime's text as a date, but SQLite keeps
-- the text, and Mono.Data.Sqlite reads ISO times only. The MM/dd/yyyy HH:mm:ss that
-- HistoryData writes becomes yyyy-MM-dd HH:mm:ss.
CREATE TRIGGER ImportTimeToIso AFTER INSERT ON ImportHistory
WHEN NEW.ImportTime LIKE '__/__/____ %'
BEGIN
    UPDATE ImportHistory
    SET ImportTime = substr(NEW.ImportTime, 7, 4) || '-' || substr(NEW.ImportTime, 1, 2) || '-'
                     || substr(NEW.ImportTime, 4, 2) || substr(NEW.ImportTime, 11)
    WHERE ID = NEW.ID;
END;
