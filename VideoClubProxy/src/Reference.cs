namespace VideoClub.Proxy {
    
    
    /// <summary>
    /// There are no comments for VideoClub.Proxy.VideoEntities in the schema.
    /// </summary>
    public class VideoEntities : global::System.Data.Services.Client.DataServiceContext {
        private global::System.Data.Services.Client.DataServiceQuery<VideoClub.Proxy.Movie> _Movies;
        /// <summary>
        /// Initialize a new VideoEntities object.
        /// </summary>
        public VideoEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot) {
            // Both resolvers are set in the constructor so that every query and save made through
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
                // Substring(10) drops exactly the length of "VideoModel" and keeps the rest, dot
                // included, so "VideoModel.Movie" becomes "VideoClub.Proxy.Movie". Renaming either
                // namespace means changing this offset and both prefixes together. The true flag
                // makes an unmatched name throw instead of returning null.
                return this.GetType().Assembly.GetType(string.Concat("VideoClub.Proxy", typeName.Substring(10)), true);
            }
            // Returning null leaves a server type name outside the VideoModel prefix unmapped.
            return null;
        }
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected string ResolveNameFromType(global::System.Type clientType) {
            // Namespace is null for a type declared outside any namespace, so this Equals call
            // would throw for such a type rather than return null.
            if (clientType.Namespace.Equals("VideoClub.Proxy", global::System.StringComparison.Ordinal)) {
                // Must produce the inverse of ResolveTypeFromName, adding back the dot that the
                // prefix check there keeps in the remainder. If the two mappings disagree,
                // entities sent to the service carry a type name it will not resolve.
                return string.Concat("VideoModel.", clientType.Name);
            }
            return null;
        }
        /// <summary>
        /// There are no comments for Movies in the schema.
        /// </summary>
        public global::System.Data.Services.Client.DataServiceQuery<VideoClub.Proxy.Movie> Movies {
            get {
                // The query is created once per context and reused, so every read of Movies
                // returns the same DataServiceQuery instance.
                if ((this._Movies == null)) {
                    // "Movies" is the entity set name on the service; it must match the set used
                    // in AddToMovies.
                    this._Movies = base.CreateQuery<VideoClub.Proxy.Movie>("Movies");
                }
                return this._Movies;
            }
        }
        /// <summary>
        /// There are no comments for Movies in the schema.
        /// </summary>
        public void AddToMovies(VideoClub.Proxy.Movie movie) {
            // This only queues the insert in the context. Nothing reaches the service until the
            // context's changes are saved.
            base.AddObject("Movies", movie);
        }
    }
    /// <summary>
    /// There are no comments for VideoClub.Proxy.Movie in the schema.
    /// </summary>
    /// <KeyProperties>
    /// id
    /// </KeyProperties>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("id")]
    public class Movie {
        private int _id;
        private string _title;
        private string _director;
        private int _year;
        private string _language;
        private string _actors;
        private string _genre;
        /// <summary>
        /// Nullable so a movie can exist without an external database number; the other optional
        /// text fields are simply null.
        /// </summary>
        private System.Nullable<long> _imdbID;
        private string _imageURL;
        private string _description;
        /// <summary>
        /// Create a new Movie object.
        /// </summary>
        public static Movie CreateMovie(int ID, string title, string director, int year, string language) {
            Movie movie = new Movie();
            // id is the entity key declared above, so two tracked movies must not share an id.
            movie.id = ID;
            movie.title = title;
            movie.director = director;
            movie.year = year;
            movie.language = language;
            return movie;
        }
        /// <summary>
        /// There are no comments for Property id in the schema.
        /// </summary>
        public int id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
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
        /// <summary>
        /// There are no comments for Property year in the schema.
        /// </summary>
        public int year {
            get {
                return this._year;
            }
            set {
                this._year = value;
            }
        }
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
        /// <summary>
        /// There are no comments for Property imdbID in the schema.
        /// </summary>
        public System.Nullable<long> imdbID {
            get {
                return this._imdbID;
            }
            set {
                this._imdbID = value;
            }
        }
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
    }
}
