/*
 * Checks the running site over HTTP. The home page must host the Silverlight client package, and
 * the MovieSearch SOAP service must return the first popular title's data for a known search and
 * null for an unknown one.
 */
using System.Net.Http;
using System.ServiceModel;
using System.Threading;
using VideoClub.MovieSearchProxy;
using Xunit;

namespace VideoClub.Tests
{
    public class SiteTests
    {
        [Fact]
        public void HomePageHostsTheClient()
        {
            using (HttpClient http = new HttpClient())
            {
                HttpResponseMessage answer = http.GetAsync(Site.Root + "Default.aspx").Result;
                string page = answer.Content.ReadAsStringAsync().Result;
                Assert.Equal(200, (int)answer.StatusCode);
                Assert.Contains("id=\"form1\"", page);
                Assert.Contains("type=\"application/x-silverlight-2\"", page);
                Assert.Contains("value=\"VideoClub.xap\"", page);
            }
        }

        /// <summary>
        /// Turns the generated client's event-based SearchAsync into a blocking call. The handler
        /// stores the event args and signals done, and the test fails if nothing arrives within 60
        /// seconds.
        /// </summary>
        private static SearchCompletedEventArgs Search(string title)
        {
            SearchCompletedEventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The binding and endpoint are given in code, so the client needs no configuration
            // file.
            MovieSearchSoapClient proxy = new MovieSearchSoapClient(new BasicHttpBinding(), new EndpointAddress(Site.Root + "MovieSearch.asmx"));
            proxy.SearchCompleted += (sender, e) => { result = e; done.Set(); };
            proxy.SearchAsync(title);
            Assert.True(done.WaitOne(60000));
            return result;
        }

        [Fact]
        public void SearchServiceAnswersTheFirstPopularTitle()
        {
            MovieData movie = Search("Harbour").Result;
            Assert.Equal("Harbour Lights", movie.Title);
            Assert.Equal(1994, movie.Year);
            Assert.Equal("Marta Quiles", movie.Director);
            Assert.Equal(100001, movie.ImdbID);
            Assert.Equal("Drama", movie.Genres);
            Assert.Equal("English", movie.Language);
            // Actors come back as one string with each name followed by a semicolon, the last one
            // included.
            Assert.Equal("Daniel Orme;Lucia Ferro;Peter Vance;", movie.Actors);
        }

        [Fact]
        public void SearchServiceAnswersNothingForAnUnknownTitle()
        {
            Assert.Null(Search("Zzyzx").Result);
        }
    }
}
