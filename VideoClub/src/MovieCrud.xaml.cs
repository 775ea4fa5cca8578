namespace VideoClub {
    using System;
    using System.Collections.Generic;
    using System.Data.Services.Client;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using VideoClub.MovieSearchProxy;
    using VideoClub.VideoDataProxy;
    /// <summary>
    /// This class displays a specified movie from the database and
    /// allow to update or delete information
    /// </summary>
    public partial class MovieCrud : UserControl {
        /// <summary>
        /// Used as is for a new movie, which this context then adds on save; LoadData replaces it
        /// for a stored movie.
        /// </summary>
        private VideoEntities _context = new VideoEntities(new Uri("VideoData.svc", UriKind.Relative));
        
        /// <summary>
        /// The constructor of the class load a specified movie, which
        /// can be null if the movieId is zero, then set the focus on the 
        /// title window to allow to directly enter the data for a new 
        /// entry in the database
        /// </summary>
        /// <param name="movieId">specifies the movie primary key</param>
        public MovieCrud(int movieId) {
            this.InitializeComponent();
            this.LoadData(movieId);
            this.textBoxTitle.Focus();
        }
        /// <summary>
        /// loads asynchronously the information of the specified movie,
        /// and assigns the movie as the context for the binding.
        /// NOTE: We could have set up a two way binding witg the items
        /// object after setting the selected item in the item object.
        /// </summary>
        /// <param name="movieId">represents the movie primary key in the db</param>
        private void LoadData(int movieId) {
            // Ids above zero are stored movies; zero or less opens an empty form.
            if (movieId > 0) {
                // a new context is used to create a new query.
                // this query set up the search with the selected criteria and 
                // only returns one object because wants to load a movie with
                // a specified id, registered in the database, using linq 
                // expressions.
                _context = new VideoEntities(new Uri("VideoData.svc", UriKind.Relative)); 
                // Filters on the key, so at most one movie comes back. The fresh context above
                // drops any changes pending in the previous one.
                var query = from m in _context.Movies
                            where m.id == movieId
                            select m;

                // The query is passed as state so the callback can end it.
                DataServiceQuery<Movie> lookupMovie = (DataServiceQuery<Movie>)query;

                lookupMovie.BeginExecute(new AsyncCallback(this.OnBeginExecuteCompleted), lookupMovie);
            } else {
                // An id of -1 marks a movie not yet stored, so Save adds it instead of updating.
                // Title stays null because its checking setter is not run.
                this.gridMovie.DataContext = new Movie() { id = -1 };
            }
        }
        /// <summary>
        /// Only the first match is shown; with no match the form keeps its previous content.
        /// </summary>
        private void OnBeginExecuteCompleted(IAsyncResult result) {
            IEnumerable<Movie> endResult;
            try {
                endResult = ((DataServiceQuery<Movie>)result.AsyncState).EndExecute(result);
            } catch (Exception e) {
                // The request failed, for example the site is unreachable; the form stays as it was.
                this.labelInformation.Text = e.Message;
                return;
            }

            foreach (Movie newMovie in endResult) {
                // Clearing first makes every binding read its value again, which matters because
                // most Movie setters send no change notice.
                this.gridMovie.DataContext = null;
                this.gridMovie.DataContext = newMovie;
                this.gridMovie.UpdateLayout();
                break;
            }
        }
        /// <summary>
        /// A validation error occurs because the movie is required, but also 
        /// because the field has a maximum length of 100 characters. This event
        /// receives control when the data inside of the window does not pass the 
        /// binding validation using the attribute ValidatesOnException = True
        /// </summary>
        /// <param name="sender">The window object where a binding validation failed</param>
        /// <param name="e">The error description</param>
        private void textBoxTitle_BindingValidationError(object sender, ValidationErrorEventArgs e) {
            // The rejected text never reached the movie, because the title check throws before
            // storing. Putting the stored title back keeps the box and the movie in step, and the
            // check's Spanish message is shown.
            TextBox sourceTextBox = (TextBox)sender;
            Movie m = (Movie)sourceTextBox.DataContext;
            sourceTextBox.Text = m.title;
            this.labelInformation.Text = e.Error.Exception.Message;
        }
        /// <summary>
        /// Allows to handle the context and request a new entry, to be created in the data base
        /// This click event set the movie id to -1, and a new movie will be added at the end of 
        /// the database.
        /// </summary>
        /// <param name="sender">the add button</param>
        /// <param name="e">the mouse event arguments</param>
        private void buttonAdd_Click(object sender, RoutedEventArgs e) {
            // A fresh context: the one that loaded or saved this movie tracks it and refuses to add it.
            this._context = new VideoEntities(new Uri("VideoData.svc", UriKind.Relative));
            ((Movie)this.gridMovie.DataContext).id = -1;
        }
        /// <summary>
        /// This event set as handler on the Click event from the save button in
        /// the MovieCrud page, it update the database if the movie is an existing
        /// movie or add a new movie to the database if the movie is a new one.
        /// </summary>
        /// <param name="sender">The save button object</param>
        /// <param name="e">The event arguments</param>
        private void buttonSave_Click(object sender, RoutedEventArgs e) {
            Movie m = (Movie)this.gridMovie.DataContext;
            // Same rule as LoadData: above zero updates the tracked entry, otherwise the movie is
            // added as new.
            if (m.id > 0) {
                this._context.UpdateObject(m);
            } else {
                this._context.AddToMovies(m);
            }

            // Batch sends every pending change of this context in one request. The movie travels
            // as state so it can be bound again afterwards.
            this._context.BeginSaveChanges(System.Data.Services.Client.SaveChangesOptions.Batch, new AsyncCallback(this.OnSaveChangesCompleted), m);
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
            Movie m = (Movie)this.gridMovie.DataContext;
            // A stored movie is fetched again, which replaces the context and so drops any pending
            // change.
            if (m.id > 0) {
                this.LoadData(m.id);
            } else {
                this.gridMovie.DataContext = new Movie() { id = -1 };
            }
            this.labelInformation.Text = string.Empty;
        }
        private void OnSaveChangesCompleted(IAsyncResult result) {
            try {
                // Throws if the service rejected the save; the error message is then shown instead
                // of the success text.
                this._context.EndSaveChanges(result);
                this.gridMovie.DataContext = null;
                this.gridMovie.DataContext = result.AsyncState;
                this.gridMovie.UpdateLayout();
                this.labelInformation.Text = "Los cambios se grabaron correctamente";
            } catch (Exception e) {
                // A movie that failed to be added is dropped from the context, which would otherwise
                // refuse to add it again on the next Save.
                if (((Movie)result.AsyncState).id <= 0) {
                    this._context.Detach(result.AsyncState);
                }
                this.labelInformation.Text = e.Message;
            }
        }
        /// <summary>
        /// This event set as handler on the Click event from the search button in
        /// the MovieCrud page, it request information about a specified movie in 
        /// IMDB.
        /// </summary>
        /// <param name="sender">The search button object</param>
        /// <param name="e">The event arguments</param>
        private void buttonSearch_Click(object sender, RoutedEventArgs e) {
            // A new client on each click. The handler is attached before the call so the
            // completion cannot be missed. The search uses the box text, which may not yet be
            // committed to the movie.
            MovieSearchSoapClient proxy = new MovieSearchSoapClient();
            proxy.SearchCompleted += this.OnSearchCompleted;
            proxy.SearchAsync(this.textBoxTitle.Text);
        }
        /// <summary>
        /// It saves the information retrieved from IMDB and populates the data
        /// grid.
        /// </summary>
        /// <param name="sender">The object where the event occured</param>
        /// <param name="e">The result event on the search operation including
        /// - Title
        /// - Imdb ID
        /// - Year of Publication
        /// - Image URL
        /// - Director,
        /// - Actors
        /// - Language
        /// - Genres</param>
        private void OnSearchCompleted(object sender, SearchCompletedEventArgs e) {
            // Each click makes a new client, so this one is released once its call is over.
            ((MovieSearchSoapClient)sender).Abort();
            // Result rethrows the call's error, so a failed call is reported before it is read.
            if (e.Error != null) {
                this.labelInformation.Text = e.Error.Message;
            } else if (e.Result == null) {
                // Null when the response carried no movie.
                this.labelInformation.Text = "No se ha encontrado informacion de la pelicula en IMDB";
            } else {
                Movie movieInfo = (Movie)this.gridMovie.DataContext;
                // Goes through the title check, so a missing, empty or over-100-character title
                // from the service throws here.
                movieInfo.title = e.Result.Title;
                movieInfo.year = e.Result.Year;
                movieInfo.director = e.Result.Director;
                movieInfo.actors = e.Result.Actors;
                movieInfo.language = e.Result.Language;
                movieInfo.genre = e.Result.Genres;
                // The service always supplies a number, so imdbID is never null after a search.
                movieInfo.imdbID = e.Result.ImdbID;
                movieInfo.imageURL = e.Result.ImageURL;
                movieInfo.description = e.Result.Description;
                // It is the same instance, so without clearing first the bound boxes would not
                // refresh.
                this.gridMovie.DataContext = null;
                this.gridMovie.DataContext = movieInfo;
                this.gridMovie.UpdateLayout();
            }
        }
    }
}
