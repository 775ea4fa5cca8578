#pragma warning disable 1591

namespace VideoClub.VideoDataProxy {
    /// <summary>
    /// There are no comments for VideoClub.VideoDataProxy.VideoEntities in the schema.
    /// </summary>
    public class VideoEntities : global::System.Data.Services.Client.DataServiceContext {
        private global::System.Data.Services.Client.DataServiceQuery<Movie> _Movies;
        /// <summary>
        /// Initialize a new VideoEntities object.
        /// </summary>
        public VideoEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot) {
            // The resolvers are wired in the constructor so that every query and save made through
            // this context uses the namespace mapping.
            this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
            this.ResolveType = new global::System.Func<string, global::System.Type>(this.ResolveTypeFromName);
        }
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected global::System.Type ResolveTypeFromName(string typeName) {
            if (typeName.StartsWith("VideoModel", global::System.StringComparison.Ordinal)) {
                // Substring(10) drops the ten characters of "VideoModel" but keeps the dot, so
                // "VideoModel.Movie" becomes "VideoClub.VideoDataProxy.Movie". Passing true makes
                // GetType throw when no such class exists in this assembly, instead of returning
                // null.
                return this.GetType().Assembly.GetType(string.Concat("VideoClub.VideoDataProxy", typeName.Substring(10)), true);
            }
            // Returning null for names outside the server namespace leaves them to the context's
            // default resolution.
            return null;
        }
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected string ResolveNameFromType(global::System.Type clientType) {
            // The namespace comparison is an exact ordinal match, so types in nested namespaces
            // are not mapped here.
            if (clientType.Namespace.Equals("VideoClub.VideoDataProxy", global::System.StringComparison.Ordinal)) {
                // This is the reverse of ResolveTypeFromName: Movie becomes "VideoModel.Movie".
                // Both mappings must stay consistent or entities sent and received will not
                // round-trip.
                return string.Concat("VideoModel.", clientType.Name);
            }
            return null;
        }
        /// <summary>
        /// There are no comments for Movies in the schema.
        /// </summary>
        public global::System.Data.Services.Client.DataServiceQuery<Movie> Movies {
            get {
                // The query is created once and cached, so repeated reads of Movies return the
                // same DataServiceQuery object.
                if ((this._Movies == null)) {
                    // "Movies" must match the entity set name exposed by the service.
                    this._Movies = base.CreateQuery<Movie>("Movies");
                }
                return this._Movies;
            }
        }
        /// <summary>
        /// There are no comments for Movies in the schema.
        /// </summary>
        public void AddToMovies(Movie movie) {
            // AddObject only starts tracking the movie as added. Nothing is sent to the service
            // until SaveChanges is called on this context.
            base.AddObject("Movies", movie);
        }
    }

    /// <summary>
    /// There are no comments for VideoClub.VideoDataProxy.Movie in the schema.
    /// </summary>
    /// <KeyProperties>
    /// id
    /// </KeyProperties>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("id")]
    public class Movie {
        /// <summary>
        /// Create a new Movie object.
        /// </summary>
        /// <param name="ID">Initial value of the id property.</param>
        /// <param name="title">Initial value of the title property.</param>
        public static Movie CreateMovie(int ID, string title) {
            // Only the key and the title are set here. Every other property stays null until it is
            // assigned.
            Movie movie = new Movie();
            movie.id = ID;
            movie.title = title;
            return movie;
        }
        /// <summary>
        /// There are no comments for Property id in the schema.
        /// </summary>
        public int id {
            // id is the entity key declared by DataServiceKeyAttribute, and the context uses it to
            // identify tracked movies.
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        private int _id;
        /// <summary>
        /// There are no comments for Property title in the schema.
        /// </summary>
        public string title {
            get {
                return this._title;
            }
            set {
                this._title = value;
            }
        }
        private string _title;
        /// <summary>
        /// There are no comments for Property director in the schema.
        /// </summary>
        public string director {
            get {
                return this._director;
            }
            set {
                this._director = value;
            }
        }
        private string _director;
        /// <summary>
        /// There are no comments for Property year in the schema.
        /// </summary>
        public global::System.Nullable<int> year {
            // year is nullable so that a movie without a known year can be represented.
            get {
                return this._year;
            }
            set {
                this._year = value;
            }
        }
        private global::System.Nullable<int> _year;
        /// <summary>
        /// There are no comments for Property language in the schema.
        /// </summary>
        public string language {
            get {
                return this._language;
            }
            set {
                this._language = value;
            }
        }
        private string _language;
        /// <summary>
        /// There are no comments for Property actors in the schema.
        /// </summary>
        public string actors {
            get {
                return this._actors;
            }
            set {
                this._actors = value;
            }
        }
        private string _actors;
        /// <summary>
        /// There are no comments for Property genre in the schema.
        /// </summary>
        public string genre {
            get {
                return this._genre;
            }
            set {
                this._genre = value;
            }
        }
        private string _genre;
        /// <summary>
        /// There are no comments for Property imdbID in the schema.
        /// </summary>
        public global::System.Nullable<long> imdbID {
            // imdbID is nullable, so movies with no external film-database number are allowed.
            get {
                return this._imdbID;
            }
            set {
                this._imdbID = value;
            }
        }
        private global::System.Nullable<long> _imdbID;
        /// <summary>
        /// There are no comments for Property imageURL in the schema.
        /// </summary>
        public string imageURL {
            get {
                return this._imageURL;
            }
            set {
                this._imageURL = value;
            }
        }
        private string _imageURL;
        /// <summary>
        /// There are no comments for Property description in the schema.
        /// </summary>
        public string description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }
        private string _description;
    }
}

#pragma warning restore 1591
