/*
 * Exposes a SOAP web method that looks up a title through the ImdbServices client and flattens the
 * first popular match into a MovieData record. The client is routed through the proxy named by the
 * FilmSiteProxy app setting. Only the first director, language and genre are kept, while all
 * actors are joined into one string. Returns null when the search yields no popular titles.
 */
using System.Text;
using System.Collections.Generic;


using System.Web.Services;
using System.ComponentModel;

namespace VideoClub.Web
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class MovieSearch : System.Web.Services.WebService
    {

        [WebMethod]
        public MovieData Search(string title)
        {
            MovieData movieDat = null;

            var imdb = new ImdbServices.Imdb();
            imdb.Proxy = new System.Net.WebProxy(System.Configuration.ConfigurationManager.AppSettings["FilmSiteProxy"]);

            var movieRes = imdb.SearchMovie(title, true, true);
            // Only PopularTitles is checked; when it is empty the method returns null rather than
            // an empty MovieData.
            if (movieRes.PopularTitles.Count > 0)
            {
                var firstMovie = imdb.GetMovieInfo(movieRes.PopularTitles[0].ImdbID, false);


                movieDat = new MovieData()
                {
                    Title = firstMovie.Title,
                    Year = firstMovie.Year,
                    ImdbID = firstMovie.ImdbID,
                    Description = firstMovie.Description,
                    ImageURL = firstMovie.ImageURL
                };

                // Each list is checked before indexing, so missing values leave the property null.
                if (firstMovie.Directors.Count > 0)
                    movieDat.Director = firstMovie.Directors[0].Name;

                if (firstMovie.Languages.Count > 0)
                    movieDat.Language = firstMovie.Languages[0];

                if (firstMovie.Genres.Count > 0)
                    movieDat.Genres = firstMovie.Genres[0];

                movieDat.Actors = PersonsToString(firstMovie.Actors);
            }
            return movieDat;
        }
        /// <summary>
        /// Every name gets a trailing semicolon: actors A and B give "A;B;", and an empty list
        /// gives an empty string.
        /// </summary>
        private string PersonsToString(List<ImdbServices.Person> input)
        {
            StringBuilder output = new StringBuilder();
            foreach (var person in input)
                output.AppendFormat("{0};", person.Name);
            return output.ToString();
        }

    }
    public class MovieData
    {
        public string Title { get; set; }
        public int? Year { get; set; }
        public string Director { get; set; }
        public string Actors { get; set; }
        public string Language { get; set; }
        public string Genres { get; set; }
        public long ImdbID { get; set; }
        public string ImageURL { get; set; }
        public string Description { get; set; }

    }
}
