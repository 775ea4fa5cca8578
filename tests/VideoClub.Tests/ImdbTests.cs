/*
 * Tests the event-based Imdb client against the film site's pages. Each test starts one async
 * search or details call through Run and checks the events it raised. Results are compared as "ID
 * name" entries joined by bars, so their order matters. A success must raise exactly one event,
 * and an unreachable proxy must raise an exception event followed by a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using ImdbServices;
using Xunit;

namespace VideoClub.Tests
{
    public class ImdbTests
    {
        // Starts one async call and returns the events it raised, in order, once the result event came.
        static List<object> Run(Action<Imdb> start, string proxy = null)
        {
            // Requests go through the WebProxy made here, so passing another address lets a test
            // make them fail.
            var imdb = new Imdb { Proxy = new WebProxy(proxy ?? Site.FilmSite) };
            var events = new List<object>();
            var done = new ManualResetEvent(false);
            // Exception events do not set done, so an exception is only recorded if it is raised
            // before the result event, and Run returns it ahead of that result.
            imdb.Exception += ex => events.Add(ex);
            imdb.SearchResultsDownloaded += r => { events.Add(r); done.Set(); };
            imdb.MovieInfoDownloaded += m => { events.Add(m); done.Set(); };
            start(imdb);
            // The test fails after 30 seconds if neither result event arrives.
            Assert.True(done.WaitOne(30000), "no result event");
            return events;
        }

        /// <summary>
        /// For example, two movies give "100001 Harbour Lights|100002 Harbour Lights Again", and an
        /// empty list gives an empty string.
        /// </summary>
        static string Titles(List<Movie> movies) => string.Join("|", movies.Select(m => m.ImdbID + " " + m.Title));

        static string Names(List<Person> people) => string.Join("|", people.Select(p => p.ID + " " + p.Name));

        [Theory]
        [InlineData(true, true, "100001 Harbour Lights", "100003 The Silent Harbour|100004 Harvest Moon Road")]
        [InlineData(false, false, "", "100004 Harvest Moon Road")]
        public void SearchListsTheSectionsTheFlagsAskFor(bool partial, bool exact, string exactMatches, string partialMatches)
        {
            // Single also asserts that no Exception event came before the search result.
            var r = (MoviesResultset)Run(i => i.SearchMovieAsync("harbour lights", partial, exact)).Single();
            Assert.Equal("100001 Harbour Lights|100002 Harbour Lights Again", Titles(r.PopularTitles));
            Assert.Equal(exactMatches, Titles(r.ExactMatches));
            Assert.Equal(partialMatches, Titles(r.PartialMatches));
        }

        [Fact]
        public void SearchLandingOnAFilmPageGivesItAsTheExactMatch()
        {
            var r = (MoviesResultset)Run(i => i.SearchMovieAsync("the silent harbour")).Single();
            Assert.Empty(r.PopularTitles);
            Assert.Equal("100003 The Silent Harbour", Titles(r.ExactMatches));
            Assert.Empty(r.PartialMatches);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DetailsReadTheFilmPageAndWithFullInfoTheCredits(bool fullInfo)
        {
            var m = (Movie)Run(i => i.GetMovieInfoAsync(100005, fullInfo)).Single();
            Assert.Equal(100005, m.ImdbID);
            Assert.Equal("Año de Nieve", m.Title);
            Assert.Equal(2010, m.Year);
            Assert.Equal("2000005 Tomás Gil|2000006 Inés Vidal", Names(m.Directors));
            Assert.Equal(new[] { "Drama", "Family" }, m.Genres);
            Assert.Equal(new[] { "Spanish", "Catalan" }, m.Languages);
            Assert.Equal("2000019 Jordi Mas|2000020 Clara Ríos", Names(m.Actors));
            Assert.Equal("In the winter of the great snow, a girl & her grandfather keep the village bakery open.", m.Description);
            Assert.Equal("http://images.example.com/posters/ano-de-nieve.jpg", m.ImageURL);
            // Without fullInfo, Producers and MusicBy stay null, and mapping null to null lets one
            // assertion cover both rows.
            Assert.Equal(fullInfo ? "2000025 Pilar Soto|2000026 Marc Vila" : null, m.Producers == null ? null : Names(m.Producers));
            Assert.Equal(fullInfo ? "2000035 Núria Pons" : null, m.MusicBy == null ? null : Names(m.MusicBy));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UnreachableSiteRaisesExceptionThenANullResult(bool search)
        {
            // Port 1 on the loopback address serves as the proxy here, so the request fails and
            // the client reports a WebException and then a null result.
            var events = Run(i => { if (search) i.SearchMovieAsync("harbour"); else i.GetMovieInfoAsync(100001); }, "http://127.0.0.1:1/");
            Assert.Equal(2, events.Count);
            Assert.IsType<WebException>(events[0]);
            Assert.Null(events[1]);
        }
    }
}
