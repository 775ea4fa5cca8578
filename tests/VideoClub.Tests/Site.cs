using System;

namespace VideoClub.Tests
{
    /// <summary>The addresses that scripts/test.sh started: the web site and the film-site stand-in.</summary>
    public static class Site
    {
        public static readonly string Root = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8090/";
        public static readonly string FilmSite = Environment.GetEnvironmentVariable("FILM_SITE_PROXY") ?? "http://127.0.0.1:8091/";
    }
}
