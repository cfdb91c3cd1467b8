-- Tables of the data classes in DataAccess/, loaded by start.sh into an empty database.
CREATE TABLE IF NOT EXISTS org_levels (
    level_id  integer PRIMARY KEY,
    parent_id integer REFERENCES org_levels (level_id)
);

CREATE TABLE IF NOT EXISTS leave_policies (
    policy_id   integer PRIMARY KEY,
    policy_name text NOT NULL,
    level_id    integer REFERENCES org_levels (level_id)
);

CREATE TABLE IF NOT EXISTS designations (
    title_id   integer PRIMARY KEY,
    title_name text NOT NULL
);

CREATE TABLE IF NOT EXISTS employees (
    employee_id     integer PRIMARY KEY,
    employee_code   text NOT NULL,
    employee_name   text NOT NULL,
    date_of_joining date NOT NULL,
    level_id        integer REFERENCES org_levels (level_id),
    title_id        integer REFERENCES designations (title_id),
    policy_id       integer REFERENCES leave_policies (policy_id)
);

-- The employees that a login employee picks in the Group Leave Policy popup.
CREATE TABLE IF NOT EXISTS group_policy_employees (
    id                serial PRIMARY KEY,
    employee_id       integer NOT NULL,
    employee_code     text NOT NULL,
    employee_name     text NOT NULL,
    login_employee_id integer NOT NULL,
    date_of_joining   date NOT NULL,
    level_id          integer NOT NULL
);
