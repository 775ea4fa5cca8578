CREATE TABLE movies (
    id serial PRIMARY KEY,
    title text NOT NULL,
    director text,
    year integer,
    language text,
    actors text,
    genre text,
    imdbid bigint,
    imageurl text,
    description text
);
