/*
 * Client-side proxy for an OData movie service built on WCF Data Services. VideoEntities is the
 * context bound to a service root. Its constructor installs two resolvers that map server type
 * names under "VideoModel." to classes in this namespace and back, so feed entries become Movie
 * objects. Movies queries the "Movies" entity set, and AddToMovies queues a Movie in that set for
 * insertion. Movie is a plain data class keyed by id.
 */
namespace VideoClub.MovieDataProxy {

    public class VideoEntities : global::System.Data.Services.Client.DataServiceContext {
        private System.Data.Services.Client.DataServiceQuery<Movie> _Movies;
        public VideoEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot) {
            // The resolvers must be set before any query or save runs, or entries would not map to
            // the client classes.
            this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
            this.ResolveType = new global::System.Func<string, global::System.Type>(this.ResolveTypeFromName);
        }
        
        protected global::System.Type ResolveTypeFromName(string typeName) {
            if ((typeName.StartsWith("VideoModel", global::System.StringComparison.Ordinal) == true)) {
                // Substring(10) drops the 10-character "VideoModel" prefix but keeps the dot. For
                // example, "VideoModel.Movie" becomes "VideoClub.MovieDataProxy.Movie". Because
                // throwOnError is true, a prefixed name with no matching class throws instead of
                // returning null.
                return this.GetType().Assembly.GetType(string.Concat("VideoClub.MovieDataProxy", typeName.Substring(10)), true);
            }
            return null;
        }
        
        protected string ResolveNameFromType(global::System.Type clientType) {
            if ((clientType.Namespace.Equals("VideoClub.MovieDataProxy", global::System.StringComparison.Ordinal) == true)) {
                // This is the reverse of ResolveTypeFromName: Movie is sent to the server as
                // "VideoModel.Movie".
                return string.Concat("VideoModel.", clientType.Name);
            }
            return null;
        }
        public System.Data.Services.Client.DataServiceQuery<Movie> Movies {
            get {
                // The query is created once and cached, so every read returns the same
                // DataServiceQuery instance.
                if ((this._Movies == null)) {
                    this._Movies = base.CreateQuery<Movie>("Movies");
                }
                return this._Movies;
            }
        }
        public void AddToMovies(Movie movie) {
            // The movie is only tracked as added here; nothing reaches the service until the
            // context saves changes.
            base.AddObject("Movies", movie);
        }
    }

    /// <summary>
    /// Marks the id property as the entity key the context uses to identify and track each Movie.
    /// </summary>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("id")]
    public class Movie {
        private int _id;
        private string _title;
        private string _director;
        private int _year;
        private string _language;
        private string _actors;
        private string _genre;
        private long? _imdbID;
        private string _imageURL;
        private string _description;
        /// <summary>
        /// Sets only these five properties; actors, genre, imdbID, imageURL and description stay
        /// null.
        /// </summary>
        public static Movie CreateMovie(int ID, string title, string director, int year, string language) {
            Movie movie = new Movie();
            movie.id = ID;
            movie.title = title;
            movie.director = director;
            movie.year = year;
            movie.language = language;
            return movie;
        }
        public int id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        public string title {
            get {
                return this._title;
            }
            set {
                this._title = value;
            }
        }
        public string director {
            get {
                return this._director;
            }
            set {
                this._director = value;
            }
        }
        public int year {
            get {
                return this._year;
            }
            set {
                this._year = value;
            }
        }
        public string language {
            get {
                return this._language;
            }
            set {
                this._language = value;
            }
        }
        public string actors {
            get {
                return this._actors;
            }
            set {
                this._actors = value;
            }
        }
        public string genre {
            get {
                return this._genre;
            }
            set {
                this._genre = value;
            }
        }
        public System.Nullable<long> imdbID {
            get {
                return this._imdbID;
            }
            set {
                this._imdbID = value;
            }
        }
        public string imageURL {
            get {
                return this._imageURL;
            }
            set {
                this._imageURL = value;
            }
        }
        public string description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
    }
}
