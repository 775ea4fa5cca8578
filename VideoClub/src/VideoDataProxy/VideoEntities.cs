namespace VideoClub.VideoDataProxy {
    /// <summary>
    /// Client context for the movie data service. It tracks the movies it loaded or added and sends
    /// their changes on save.
    /// </summary>
    public class VideoEntities : global::System.Data.Services.Client.DataServiceContext {
        private global::System.Data.Services.Client.DataServiceQuery<global::VideoClub.VideoDataProxy.Movie> _Movies;
        /// <summary>
        /// Initialize a new VideoEntities object.
        /// </summary>
        public VideoEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot) {
            // Types live under VideoClub.VideoDataProxy here but under VideoModel on the service,
            // so names are mapped both ways.
            this.ResolveName = new System.Func<System.Type, string>(this.ResolveNameFromType);
            this.ResolveType = new System.Func<string, System.Type>(this.ResolveTypeFromName);
        }
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        protected global::System.Type ResolveTypeFromName(string typeName) {
            // Example: "VideoModel.Movie" loses its first 10 characters and leaves ".Movie", which
            // resolves to VideoClub.VideoDataProxy.Movie. GetType throws if no such type exists.
            // Names with any other prefix give null.
            if (typeName.StartsWith("VideoModel", global::System.StringComparison.Ordinal)) {
                return this.GetType().Assembly.GetType("VideoClub.VideoDataProxy" + typeName.Substring(10), true);
            }
            return null;
        }

        protected string ResolveNameFromType(global::System.Type clientType) {
            // Reverse mapping: VideoClub.VideoDataProxy.Movie becomes "VideoModel.Movie"; other
            // namespaces give null.
            if (clientType.Namespace.Equals("VideoClub.VideoDataProxy", global::System.StringComparison.Ordinal)) {
                return "VideoModel." + clientType.Name;
            }
            return null;
        }
        /// <summary>
        /// There are no comments for Movies in the schema.
        /// </summary>
        public global::System.Data.Services.Client.DataServiceQuery<global::VideoClub.VideoDataProxy.Movie> Movies {
            get {
                // Built once per context and reused.
                if ((this._Movies == null)) {
                    this._Movies = base.CreateQuery<global::VideoClub.VideoDataProxy.Movie>("Movies");
                }
                return this._Movies;
            }
        }
        #region AddTo Methods
        /// <summary>
        /// Adds a specified object to the Movies EntitySet.
        /// </summary>
        /// <param name="movie">The new Movie object.</param>
        public void AddToMovies(global::VideoClub.VideoDataProxy.Movie movie) {
            // "Movies" must match the entity set name the service exposes.
            base.AddObject("Movies", movie);
        }
        #endregion
    }
}
