namespace VideoClub.VideoDataProxy {
    #region Entities
    /// <summary>
    /// Client-side copy of a catalogue entry. The data service addresses each entry by id, so an
    /// update is sent for the entry whose id this object holds.
    /// </summary>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("id")]
    public class Movie : global::System.ComponentModel.INotifyPropertyChanged {
        /// <summary>
        /// Backing delegate for PropertyChanged; it stays null until the first handler subscribes.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private int _id;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _title;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _director;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Nullable<int> _year;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _language;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _actors;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _genre;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private global::System.Nullable<long> _imdbID;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _imageURL;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        private string _description;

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
            // The check runs before the field is written, so a rejected title leaves the old value
            // in place and no change is announced.
            set {
                this.OntitleChanging(value);
                this._title = value;
                this.OntitleChanged();
            }
        }

        /// <summary>
        /// There are no comments for Property director in the schema.
        /// </summary>
        public string director {
            get {
                return this._director;
            }
            // Unlike title, this setter raises no PropertyChanged; bound controls show a new value
            // only when their DataContext is set again.
            set {
                this._director = value;
            }
        }

        /// <summary>
        /// There are no comments for Property year in the schema.
        /// </summary>
        public global::System.Nullable<int> year {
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
        public global::System.Nullable<long> imdbID {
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

        /// <summary>
        /// There are no comments for Movie in the schema.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            // Both accessors lock on this instance, so subscribing and unsubscribing from
            // different threads cannot lose a handler.
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.PropertyChangedEvent = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(this.PropertyChangedEvent, value)));
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.PropertyChangedEvent = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(this.PropertyChangedEvent, value)));
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName) {
            // With no subscribers the change is simply not announced.
            if (this.PropertyChangedEvent != null) {
                this.PropertyChangedEvent(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// There are no comments for OntitleChanged in the schema.
        /// </summary>
        private void OntitleChanged() {
            this.OnPropertyChanged("title");
        }

        /// <summary>
        /// Validates the new title value: it is required and can have
        /// at most 100 characters.
        /// </summary>
        /// <param name = "value">The new property value</param>
        private void OntitleChanging(string value) {
            // Null and an empty string both fail; a title made only of spaces passes.
            if (string.IsNullOrEmpty(value)) {
                throw new System.ArgumentException("El titulo es requerido");
            }
            // Length counts UTF-16 characters: a 100-character title passes, a 101-character one
            // throws.
            if ((value.Length > 100)) {
                throw new System.ArgumentException("El titulo no puede exceder los 100 carcateres");
            }
        }
        #region Factory Methods
        /// <summary>
        /// Create a new Movie object.
        /// </summary>
        /// <param name="ID">Initial value of id.</param>
        /// <param name="title">Initial value of title.</param>
        public static global::VideoClub.VideoDataProxy.Movie CreateMovie(int ID, string title) {
            global::VideoClub.VideoDataProxy.Movie movie = new global::VideoClub.VideoDataProxy.Movie();
            movie.id = ID;
            // Runs the title check, so an empty or over-long title makes this factory throw before
            // it returns.
            movie.title = title;
            return movie;
        }
        #endregion
    }
    #endregion
}
