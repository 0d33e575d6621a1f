-- The gcam database: every gcam build by phone, and the requests for phones that have none yet.
-- Loaded fresh by stubs/services.
DROP TABLE IF EXISTS requests;
DROP TABLE IF EXISTS gcams;

CREATE TABLE gcams (
    id serial PRIMARY KEY,
    manufacturer text NOT NULL,
    model text NOT NULL,
    android_version text NOT NULL,
    app_version text NOT NULL
);

CREATE TABLE requests (
    id serial PRIMARY KEY,
    manufacturer text NOT NULL,
    model text NOT NULL,
    android_version text NOT NULL,
    guid text NOT NULL UNIQUE,
    requested_at timestamptz NOT NULL DEFAULT now()
);

INSERT INTO gcams (manufacturer, model, android_version, app_version) VALUES
    ('Samsung', 'Galaxy S10', '11', '7.4'),
    ('Samsung', 'Galaxy A52', '11', '8.1'),
    ('Samsung', 'Galaxy S10', '11', '8.2'),
    ('Samsung', 'Galaxy Note 10', '10', '7.3'),
    ('Xiaomi', 'Redmi Note 8', '10', '7.3'),
    ('Xiaomi', 'Mi 9T', '10', '7.4'),
    ('Xiaomi', 'Poco F1', '10', '7.3'),
    ('Google', 'Pixel 3a', '11', '8.1'),
    ('Google', 'Pixel 2', '11', '7.4'),
    ('OnePlus', '7T', '11', '8.2');
