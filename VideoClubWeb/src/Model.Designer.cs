namespace VideoClub.Web
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Data.EntityClient;
    using global::System.Data.Objects;
    using global::System.Data.Objects.DataClasses;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using global::System.Xml.Serialization;
    
    
    public partial class VideoEntities : ObjectContext
    {
        #region Constructors
    
        /// <summary>
        /// Initializes a new VideoEntities object using the connection string found in the 'VideoEntities' section of the application configuration file.
        /// </summary>
        public VideoEntities() : 
                base("name=VideoEntities", "VideoEntities")
        {
            this.OnContextCreated();
        }
    
        /// <summary>
        /// Initialize a new VideoEntities object.
        /// </summary>
        public VideoEntities(string connectionString) : 
                base(connectionString, "VideoEntities")
        {
            this.OnContextCreated();
        }
    
        /// <summary>
        /// Initialize a new VideoEntities object.
        /// </summary>
        public VideoEntities(EntityConnection connection) : 
                base(connection, "VideoEntities")
        {
            this.OnContextCreated();
        }

        partial void OnContextCreated();
        #endregion

        #region ObjectSet Properties
        public ObjectQuery<Movie> Movies
        {
            get
            {
                if ((_Movies == null))
                {
                    _Movies = base.CreateQuery<Movie>("[Movies]");
                }
                return _Movies;
            }
        }
        private ObjectQuery<Movie> _Movies;
        #endregion

        #region AddTo Methods
    
        /// <summary>
        /// Method for adding a new object to the Movies EntitySet.
        /// </summary>
        public void AddToMovies(Movie movie)
        {
            base.AddObject("Movies", movie);
        }

        #endregion
    }

    #region Entities
    
    [EdmEntityTypeAttribute(NamespaceName="VideoModel", Name="Movie")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Movie : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Movie object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="title">Initial value of the title property.</param>
        public static Movie CreateMovie(global::System.Int32 id, global::System.String title)
        {
            Movie movie = new Movie();
            movie.id = id;
            movie.title = title;
            return movie;
        }

        #endregion

        #region Edm Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                this.ReportPropertyChanging("id");
                this._id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("id");
            }
        }
        private global::System.Int32 _id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String title
        {
            get
            {
                return _title;
            }
            set
            {
                this.ReportPropertyChanging("title");
                this._title = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("title");
            }
        }
        private global::System.String _title;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String director
        {
            get
            {
                return _director;
            }
            set
            {
                this.ReportPropertyChanging("director");
                this._director = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("director");
            }
        }
        private global::System.String _director;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> year
        {
            get
            {
                return _year;
            }
            set
            {
                this.ReportPropertyChanging("year");
                this._year = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("year");
            }
        }
        private Nullable<global::System.Int32> _year;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String language
        {
            get
            {
                return _language;
            }
            set
            {
                this.ReportPropertyChanging("language");
                this._language = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("language");
            }
        }
        private global::System.String _language;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String actors
        {
            get
            {
                return _actors;
            }
            set
            {
                this.ReportPropertyChanging("actors");
                this._actors = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("actors");
            }
        }
        private global::System.String _actors;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String genre
        {
            get
            {
                return _genre;
            }
            set
            {
                this.ReportPropertyChanging("genre");
                this._genre = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("genre");
            }
        }
        private global::System.String _genre;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int64> imdbID
        {
            get
            {
                return _imdbID;
            }
            set
            {
                this.ReportPropertyChanging("imdbID");
                this._imdbID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("imdbID");
            }
        }
        private Nullable<global::System.Int64> _imdbID;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String imageURL
        {
            get
            {
                return _imageURL;
            }
            set
            {
                this.ReportPropertyChanging("imageURL");
                this._imageURL = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("imageURL");
            }
        }
        private global::System.String _imageURL;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String description
        {
            get
            {
                return _description;
            }
            set
            {
                this.ReportPropertyChanging("description");
                this._description = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("description");
            }
        }
        private global::System.String _description;

        #endregion
    
    }

    #endregion
}
