namespace VideoClub {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Services.Client;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using VideoClub.MovieSearchProxy;
    using VideoClub.VideoDataProxy;
    /// <summary>
    /// This class displays the moview in the database on a data grid, and allows
    /// to update their information.
    /// </summary>
    public partial class MovieBrowser : UserControl {
        /// <summary>
        /// Replaced on every LoadData. The listed movies are tracked by the context that loaded
        /// them, which is also the one Save uses.
        /// </summary>
        private VideoEntities _context;
        private ObservableCollection<Movie> _movies;
        
        /// <summary>
        /// This constructor initialize the XAML controls (via calling
        /// the class method that loads these elements. Then it loads the
        /// data grid with the movies information provided via a remote
        /// communication with the database. Finally it sets up the focus
        /// on the movie title.
        /// </summary>
        public MovieBrowser() {
            this.InitializeComponent();
            this.LoadData();
            this.textBoxTitle.Focus();
        }
        /// <summary>
        /// This method loads asynchronously all the movies in the database
        /// using two new objects: VideoDataProxy; and contexts prepared
        /// for retrieving the data; the contexts specify the criteria to collect
        /// the pieces of data in the tables; also complements the query with
        /// a linq expression in order to format the information retrieved on
        /// the proper graphical format to be assigned to the items ojbect.
        /// NOTE: We could have set up a two way binding witg the items
        /// object after setting the selected item in the item object.
        /// </summary>
        private void LoadData() {
            // A fresh context drops any changes pending from the previous load.
            _context = new VideoEntities(new Uri("VideoData.svc", UriKind.Relative));

            var query = from m in _context.Movies
                        select m;

            DataServiceQuery<Movie> getAllMovies = (DataServiceQuery<Movie>)query;

            // No filter, so every movie in the set is fetched.
            getAllMovies.BeginExecute(new AsyncCallback(this.OnBeginExecuteCompleted), getAllMovies);
        }
        /// <summary>
        /// This evnet notifies when a property of the each movie object 
        /// displayed on the list has been changed, requesing the user to 
        /// update the changes or cancel the operation, this event is raised
        /// by the event handler in the Movie object, controled by binding
        /// information
        /// </summary>
        /// <param name="sender">The list control where a property of an item has been changed</param>
        /// <param name="e">The event arguments</param>
        private void movie_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e) {
            // Locks the list so an edited movie cannot be left unsaved by picking another one;
            // Save or Cancel unlocks it. Only title edits raise this, since only the title setter
            // notifies.
            this.listBoxMovies.IsEnabled = false;
            this.labelInformation.Text = "Presione Grabar o Cancelar";
        }
        /// <summary>
        /// This method updates the movie to be displayed in the data grid with
        /// a new information loaded
        /// </summary>
        /// <param name="sender">The list control</param>
        /// <param name="e">The event arguments</param>
        private void listBoxMovies_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            this.labelInformation.Text = string.Empty;
            // Null when the selection is cleared, for example after a reload replaces the list,
            // which empties the form.
            this.gridMovie.DataContext = this.listBoxMovies.SelectedItem;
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
            TextBox sourceTextBox = (TextBox)sender;
            Movie m = (Movie)sourceTextBox.DataContext;
            // The rejected text never reached the movie; restoring the stored title keeps the box
            // and the movie in step.
            sourceTextBox.Text = m.title;
            this.labelInformation.Text = e.Error.Exception.Message;
        }
        /// <summary>
        /// This event updates the information of the movie using the query context
        /// and communicating with the database
        /// </summary>
        /// <param name="sender">The save button object</param>
        /// <param name="e">The event arguments</param>
        private void buttonSave_Click(object sender, RoutedEventArgs e) {
            // Marks the selected movie as changed; all pending changes of the context go out in
            // one batch request.
            Movie m = (Movie)this.listBoxMovies.SelectedItem;
            if (m == null) {
                this.labelInformation.Text = "Seleccione una pelicula de la lista";
                return;
            }
            this._context.UpdateObject(m);
            this._context.BeginSaveChanges(System.Data.Services.Client.SaveChangesOptions.Batch, new AsyncCallback(this.OnSaveChangesCompleted), m);
        }
        /// <summary>
        /// This event reloads the information of the movies in the database to
        /// be displayed on the data grid
        /// </summary>
        /// <param name="sender">The cancel button object</param>
        /// <param name="e">The event arguments</param>
        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
            // Fetches every movie again, discarding unsaved edits, then unlocks the list.
            this.LoadData();
            this.listBoxMovies.IsEnabled = true;
        }
        /// <summary>
        /// This event set as handler on the Click event from the search button in
        /// the MovieCrud page, it request information about a specified movie in 
        /// IMDB.
        /// </summary>
        /// <param name="sender">The search button object</param>
        /// <param name="e">The event arguments</param>
        private void buttonSearch_Click(object sender, RoutedEventArgs e) {
            MovieSearchSoapClient proxy = new MovieSearchSoapClient();
            proxy.SearchCompleted += this.OnSearchCompleted;
            // The search uses the box text, which may not yet be committed to the movie.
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
                this.labelInformation.Text = "No se ha encontrado informacion de la pelicula en IMDB";
            } else if (this.gridMovie.DataContext == null) {
                // No movie is selected, for example when the search ran before picking one.
                this.labelInformation.Text = "Seleccione una pelicula de la lista";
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
        private void OnBeginExecuteCompleted(IAsyncResult result) {
            IEnumerable<Movie> endResult;
            try {
                endResult = ((DataServiceQuery<Movie>)result.AsyncState).EndExecute(result);
            } catch (Exception e) {
                // The request failed, for example the site is unreachable; the list stays as it was.
                this.labelInformation.Text = e.Message;
                return;
            }
            // A new collection on each load, so the list shows only this result.
            _movies = new ObservableCollection<Movie>();

            foreach (Movie newMovie in endResult) {
                this._movies.Add(newMovie);
                // This subscription is what locks the list on edits. Movies from earlier loads
                // keep their handler but are no longer listed.
                newMovie.PropertyChanged += new global::System.ComponentModel.PropertyChangedEventHandler(this.movie_PropertyChanged);
            }

            listBoxMovies.ItemsSource = _movies;
            listBoxMovies.UpdateLayout();
        }
        private void OnSaveChangesCompleted(IAsyncResult result) {
            try {
                this._context.EndSaveChanges(result);
                this.labelInformation.Text = "Los cambios se grabaron correctamente";
            } catch (Exception e) {
                this.labelInformation.Text = "Save changes problem: " + e.Message;
            } finally {
                // Unlocks the list whether or not the save succeeded.
                this.listBoxMovies.IsEnabled = true;
            }
        }
    }
}
