CREATE SCHEMA dbo;
CREATE TABLE dbo."USERS" (users_id serial PRIMARY KEY, firstname text, lastname text, birthday timestamp,
  email text, password text, street text, user_image text);
CREATE TABLE dbo."ALL_EVENTS" (id serial PRIMARY KEY, title text, venue text, start_timestamp bigint, cost text);

CREATE FUNCTION createRegularUser(f text, l text, b timestamp, e text, p text, s text) RETURNS void LANGUAGE sql
  AS $$ INSERT INTO dbo."USERS" (firstname, lastname, birthday, email, password, street) VALUES (f, l, b, e, p, s) $$;
CREATE FUNCTION SP_search(q text) RETURNS SETOF dbo."ALL_EVENTS" LANGUAGE sql
  AS $$ SELECT * FROM dbo."ALL_EVENTS" WHERE strpos(lower(title), lower(q)) > 0 OR strpos(lower(venue), lower(q)) > 0 $$;
CREATE FUNCTION Edit_user_profile(i int, f text, l text, b timestamp, s text, img text) RETURNS void LANGUAGE sql
  AS $$ UPDATE dbo."USERS" SET firstname = f, lastname = l, birthday = b, street = s, user_image = img WHERE users_id = i $$;
CREATE FUNCTION getDetailsAboutUserProfile(i int) RETURNS SETOF dbo."USERS" LANGUAGE sql
  AS $$ SELECT * FROM dbo."USERS" WHERE users_id = i $$;

-- Seed events, hours from when the schema is loaded: three in the coming week, one later, one past.
INSERT INTO dbo."ALL_EVENTS" (title, venue, start_timestamp, cost)
SELECT t, v, extract(epoch FROM now())::bigint + h * 3600, c FROM (VALUES
  ('Jazz Night', 'Blue Hall', 20, 'Free'), ('Food Market', 'Old Square', 70, '10'),
  ('Art Walk', 'City Gallery', 120, 'Free'), ('Rock Festival', 'Arena', 500, '45'),
  ('Book Fair', 'Central Library', -50, '5')) AS seed(t, v, h, c);
