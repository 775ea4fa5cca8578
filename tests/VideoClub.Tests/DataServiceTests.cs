/*
 * Exercises the VideoData.svc service end to end through generated client proxies. The tests cover
 * adding and listing through three proxy libraries, batched saves and lookup by key, the title
 * length rule, and the not-found answer for a missing key. Reads always use a fresh context, so
 * each check sees what the service stored rather than objects a context already tracks. Unique
 * adds a random suffix to each title so runs against a shared database do not collide.
 */
extern alias VideoDataProxyLibrary;
using System;
using System.Collections;
using System.Data.Services.Client;
using System.Linq;
using VideoClub.VideoDataProxy;
using Xunit;

namespace VideoClub.Tests
{
    public class DataServiceTests
    {
        static readonly Uri Svc = new Uri(Site.Root + "VideoData.svc/");

        /// <summary>
        /// Appends the first eight hex digits of a new GUID, as in "Crud 3f2a9c1b".
        /// </summary>
        static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        // The client libraries: CreateMovie, AddToMovies and SaveChanges store a movie that a fresh context lists.
        [Theory]
        [InlineData(typeof(VideoClub.MovieDataProxy.VideoEntities))]
        [InlineData(typeof(VideoDataProxyLibrary::VideoClub.VideoDataProxy.VideoEntities))]
        [InlineData(typeof(VideoClub.Proxy.VideoEntities))]
        public void ClientLibraryAddsAndLists(Type context)
        {
            Type movie = context.Assembly.GetType(context.Namespace + ".Movie");
            var create = movie.GetMethod("CreateMovie");
            string title = Unique(context.Namespace);
            // Some proxies' CreateMovie takes five required values and others take only id and
            // title. The id of 0 is replaced by the service, and the year is set afterwards so
            // both shapes store the same year.
            object m = create.GetParameters().Length == 5
                ? create.Invoke(null, new object[] { 0, title, "Director", 1999, "es" })
                : create.Invoke(null, new object[] { 0, title });
            movie.GetProperty("year").SetValue(m, 1999);
            var c = (DataServiceContext)Activator.CreateInstance(context, Svc);
            context.GetMethod("AddToMovies").Invoke(c, new[] { m });
            c.SaveChanges();
            int id = (int)movie.GetProperty("id").GetValue(m);
            // A positive id shows that SaveChanges copied the server-assigned key back into the
            // object.
            Assert.True(id > 0);
            var listed = ((IEnumerable)context.GetProperty("Movies").GetValue(Activator.CreateInstance(context, Svc))).Cast<object>()
                .Single(x => (int)movie.GetProperty("id").GetValue(x) == id);
            Assert.Equal(title, movie.GetProperty("title").GetValue(listed));
            Assert.Equal(1999, Convert.ToInt32(movie.GetProperty("year").GetValue(listed)));
        }

        /// <summary>
        /// The Batch option sends every pending change in one $batch request; Begin and End run
        /// that request to completion before returning.
        /// </summary>
        static void BatchSave(VideoEntities c) => c.EndSaveChanges(c.BeginSaveChanges(SaveChangesOptions.Batch, null, null));

        // The browser client: MovieCrud adds a new movie (id -1) and opens it by key; MovieBrowser lists, edits and saves; all in batches.
        [Fact]
        public void BrowserAndCrudSaveInBatchesAndLoadByKey()
        {
            var crud = new VideoEntities(Svc);
            // The -1 id stands until the batch answer carries the key the service assigned.
            var added = new Movie { id = -1, year = 2005 };
            added.title = Unique("Crud");
            crud.AddToMovies(added);
            BatchSave(crud);
            Assert.True(added.id > 0);

            var open = new VideoEntities(Svc);
            var query = (DataServiceQuery<Movie>)(from m in open.Movies where m.id == added.id select m);
            Movie loaded = query.EndExecute(query.BeginExecute(null, null)).Single();
            Assert.Equal(added.title, loaded.title);
            // The director was never set, so it must come back null.
            Assert.Null(loaded.director);

            // "Edited " plus eight hex digits is 15 characters, padded with 'x' to exactly 100,
            // the longest title the rule accepts. The imdbID below exceeds the int range, so a
            // 64-bit value must round-trip.
            string title = Unique("Edited").PadRight(100, 'x');
            loaded.title = title;
            loaded.director = "Someone";
            loaded.imdbID = 1234567890123;
            open.UpdateObject(loaded);
            BatchSave(open);

            Movie seen = new VideoEntities(Svc).Movies.ToList().Single(m => m.id == added.id);
            Assert.Equal(new object[] { title, "Someone", 2005, 1234567890123L }, new object[] { seen.title, seen.director, seen.year, seen.imdbID });
        }

        // The title is required and has at most 100 characters; a refused title leaves the old one.
        [Theory]
        [InlineData(0, "El titulo es requerido")]
        [InlineData(101, "El titulo no puede exceder los 100 carcateres")]
        [InlineData(100, null)]
        public void TitleRule(int length, string error)
        {
            // A new Movie's title starts null, so after a refused title it must still read null.
            var m = new Movie();
            string title = new string('a', length);
            Assert.Equal(error, Record.Exception(() => m.title = title)?.Message);
            Assert.Equal(error == null ? title : null, m.title);
        }

        [Fact]
        public void MissingKeyAnswersNotFound()
        {
            // int.MaxValue serves as a key no stored movie is expected to have.
            var query = (DataServiceQuery<Movie>)(from m in new VideoEntities(Svc).Movies where m.id == int.MaxValue select m);
            var e = Assert.Throws<DataServiceQueryException>(() => query.Execute().ToList());
            Assert.Equal(404, e.Response.StatusCode);
            // Verbose errors are off, so the message is the generic text rather than the
            // exception's own.
            Assert.DoesNotContain("EntityKey", e.InnerException.Message); // no verbose errors: not the exception's own message
        }
    }
}
