/*
 * Client-side proxy for a SOAP movie search: MovieData holds one search result, SearchRequest and
 * SearchResponse with their body classes are the message wrappers, and MovieSearchSoapClient
 * offers an event-based SearchAsync. A call takes this path: SearchAsync puts the title in an
 * object array, OnBeginSearch wraps it in SearchRequest and SearchRequestBody and sends it through
 * the nested channel's BeginInvoke. OnEndSearch then unwraps Body.SearchResult into a one-element
 * array, and OnSearchCompleted turns that array into SearchCompletedEventArgs and raises
 * SearchCompleted. The three operation delegates are built on the first SearchAsync call and
 * reused by later calls on the same client.
 */
namespace VideoClub.MovieSearchProxy {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MovieData", Namespace="http://tempuri.org/")]
    public class MovieData : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Wire order follows data contract rules: members without Order (Title, Year) come first
        /// in alphabetical order, then Director through Description by Order 2 to 8. It must match
        /// the service's schema.
        /// </summary>
        private string TitleField;
        
        /// <summary>
        /// IsRequired: the element must be present in every message, even when null, or reading the
        /// message fails.
        /// </summary>
        private System.Nullable<int> YearField;
        
        /// <summary>
        /// Stays null when the response has no Director element, because EmitDefaultValue=false
        /// allows the element to be left out.
        /// </summary>
        private string DirectorField;
        
        private string ActorsField;
        
        /// <summary>
        /// Language, Genres, ImageURL and Description follow the same rule as Director: an absent
        /// element leaves the field null.
        /// </summary>
        private string LanguageField;
        
        private string GenresField;
        
        /// <summary>
        /// Not nullable and required, so every result carries a number.
        /// </summary>
        private long ImdbIDField;
        
        private string ImageURLField;
        
        private string DescriptionField;

        /// <summary>
        /// Backing delegate for PropertyChanged. It is null until the first handler subscribes, and
        /// RaisePropertyChanged reads it only once per call.
        /// </summary>
        private global::System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        /// <summary>
        /// EmitDefaultValue=false: a null title is left out of the message, and a missing element
        /// reads back as null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public string Title {
            get {
                return this.TitleField;
            }
            set {
                // Compares by reference, so assigning an equal but distinct string still raises
                // PropertyChanged.
                if ((object.ReferenceEquals(this.TitleField, value) != true)) {
                    // The field is written before the event is raised, so handlers that read Title
                    // see the new value.
                    this.TitleField = value;
                    this.RaisePropertyChanged("Title");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Nullable<int> Year {
            get {
                return this.YearField;
            }
            set {
                // Nullable values compare by value, so setting the same year or null again raises
                // nothing.
                if ((this.YearField.Equals(value) != true)) {
                    // A null year is kept as null. IsRequired only demands that the element be
                    // present, not that it carry a value.
                    this.YearField = value;
                    this.RaisePropertyChanged("Year");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Director {
            get {
                return this.DirectorField;
            }
            set {
                // Same reference check as Title, so only a different string instance counts as a
                // change.
                if ((object.ReferenceEquals(this.DirectorField, value) != true)) {
                    this.DirectorField = value;
                    this.RaisePropertyChanged("Director");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string Actors {
            get {
                return this.ActorsField;
            }
            set {
                if ((object.ReferenceEquals(this.ActorsField, value) != true)) {
                    this.ActorsField = value;
                    this.RaisePropertyChanged("Actors");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string Language {
            get {
                return this.LanguageField;
            }
            set {
                if ((object.ReferenceEquals(this.LanguageField, value) != true)) {
                    this.LanguageField = value;
                    this.RaisePropertyChanged("Language");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public string Genres {
            get {
                return this.GenresField;
            }
            set {
                if ((object.ReferenceEquals(this.GenresField, value) != true)) {
                    this.GenresField = value;
                    this.RaisePropertyChanged("Genres");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public long ImdbID {
            get {
                return this.ImdbIDField;
            }
            set {
                // Value comparison: setting the same number again raises nothing.
                if ((this.ImdbIDField.Equals(value) != true)) {
                    // ImdbID is a non-nullable long, so a fresh instance starts at 0 until a value
                    // is assigned.
                    this.ImdbIDField = value;
                    this.RaisePropertyChanged("ImdbID");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public string ImageURL {
            get {
                return this.ImageURLField;
            }
            set {
                if ((object.ReferenceEquals(this.ImageURLField, value) != true)) {
                    this.ImageURLField = value;
                    this.RaisePropertyChanged("ImageURL");
                }
            }
        }
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Explicit accessors over PropertyChangedEvent. Combine and Remove build a new delegate
        /// each time, so a handler list already copied by RaisePropertyChanged is not altered
        /// during its invocation.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            // Both accessors lock on this instance.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Combining with a null field gives back the added handler itself, so the first
                // subscriber becomes the whole list.
                this.PropertyChangedEvent = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(this.PropertyChangedEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Remove drops the last matching occurrence of the handler. Removing the only
                // handler sets the field back to null.
                this.PropertyChangedEvent = ((global::System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(this.PropertyChangedEvent, value)));
            }
        }
        
        /// <summary>
        /// Every setter calls this only after its field has actually changed. It is protected, so a
        /// derived class can raise the event as well.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the handler first means an unsubscribe between the check and the call cannot
            // leave a null to invoke.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                // The sender is this instance, and the argument carries the property name exactly
                // as it is passed in, for example "Title".
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SearchRequest {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Name="Search", Namespace="http://tempuri.org/", Order=0)]
        public SearchRequestBody Body;
        
        /// <summary>
        /// IsWrapped=false: the Body member is the whole message body, and its element name Search
        /// stands for the operation.
        /// </summary>
        public SearchRequest() {
        }
        
        /// <summary>
        /// OnBeginSearch calls this constructor with a body that holds the search title.
        /// </summary>
        public SearchRequest(SearchRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SearchRequestBody {
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string title;
        
        public SearchRequestBody() {
        }
        
        /// <summary>
        /// A null title is left out of the request because of EmitDefaultValue=false.
        /// </summary>
        public SearchRequestBody(string title) {
            this.title = title;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SearchResponse {
        
        /// <remarks/>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Name="SearchResponse", Namespace="http://tempuri.org/", Order=0)]
        public SearchResponseBody Body;
        
        public SearchResponse() {
        }
        
        /// <summary>
        /// The body element is named SearchResponse and holds the single result.
        /// </summary>
        public SearchResponse(SearchResponseBody Body) {
            // OnEndSearch reads Body directly, so a response with no body would fail there rather
            // than give a null Result.
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SearchResponseBody {
        
        /// <remarks/>
        [global::System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public MovieData SearchResult;
        
        public SearchResponseBody() {
        }
        
        /// <summary>
        /// SearchResult is omitted when null, which the client reads as no movie found.
        /// </summary>
        public SearchResponseBody(MovieData SearchResult) {
            this.SearchResult = SearchResult;
        }
    }
}
namespace VideoClub.MovieSearchProxy {
    /// <summary>
    /// Carries the outcome of one Search call: error, cancel flag, user state and the output array
    /// that Result reads.
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class SearchCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Filled from the completed call's Results, which OnEndSearch builds as a one-element
        /// array.
        /// </summary>
        private object[] results;

        /// <summary>
        /// results holds the call's outputs, and element 0 is the return value.
        /// </summary>
        public SearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public MovieData Result {
            get {
                // Throws if the call failed or was cancelled, so the cast below runs only for a
                // completed call.
                this.RaiseExceptionIfNecessary();
                // Null when the response had no SearchResult element.
                return ((MovieData)(this.results[0]));
            }
        }
    }
}
namespace VideoClub.MovieSearchProxy {
    /// <summary>
    /// The contract that the client and its channel both implement. ConfigurationName is the name
    /// used to look up endpoint settings in client configuration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName="MovieSearchProxy.MovieSearchSoap")]
    public interface MovieSearchSoap {
        
        /// <summary>
        /// AsyncPattern=true pairs BeginSearch with EndSearch as the single operation Search. The
        /// SOAP action is sent with the request, and ReplyAction="*" accepts any reply action.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/Search", ReplyAction="*")]
        global::System.IAsyncResult BeginSearch(global::VideoClub.MovieSearchProxy.SearchRequest request, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Takes the IAsyncResult returned by BeginSearch for the same call.
        /// </summary>
        global::VideoClub.MovieSearchProxy.SearchResponse EndSearch(global::System.IAsyncResult result);
    }
    
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class MovieSearchSoapClient : global::System.ServiceModel.ClientBase<global::VideoClub.MovieSearchProxy.MovieSearchSoap>, global::VideoClub.MovieSearchProxy.MovieSearchSoap {
        
        /// <summary>
        /// The three delegates are null until the first SearchAsync call creates them. After that,
        /// later calls reuse them.
        /// </summary>
        private BeginOperationDelegate onBeginSearchDelegate;
        
        private EndOperationDelegate onEndSearchDelegate;
        
        private global::System.Threading.SendOrPostCallback onSearchCompletedDelegate;
        
        /// <summary>
        /// With no arguments, the binding and address come from the endpoint configuration matched
        /// by ConfigurationName.
        /// </summary>
        public MovieSearchSoapClient() {
        }
        
        /// <summary>
        /// Uses the given binding and address instead of the configuration.
        /// </summary>
        public MovieSearchSoapClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Raised once per completed SearchAsync call, and only if a handler is attached when
        /// OnSearchCompleted runs.
        /// </summary>
        public event global::System.EventHandler<global::VideoClub.MovieSearchProxy.SearchCompletedEventArgs> SearchCompleted;
        
        /// <summary>
        /// Both explicit interface members forward to base.Channel, which is the channel built by
        /// CreateChannel.
        /// </summary>
        global::System.IAsyncResult global::VideoClub.MovieSearchProxy.MovieSearchSoap.BeginSearch(global::VideoClub.MovieSearchProxy.SearchRequest request, global::System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearch(request, callback, asyncState);
        }
        
        global::VideoClub.MovieSearchProxy.SearchResponse global::VideoClub.MovieSearchProxy.MovieSearchSoap.EndSearch(global::System.IAsyncResult result) {
            return base.Channel.EndSearch(result);
        }
        
        /// <summary>
        /// inValues[0] is the title passed to SearchAsync. It is cast to string and wrapped in the
        /// request body.
        /// </summary>
        private global::System.IAsyncResult OnBeginSearch(object[] inValues, global::System.AsyncCallback callback, object asyncState) {
            global::VideoClub.MovieSearchProxy.SearchRequest inValue = new global::VideoClub.MovieSearchProxy.SearchRequest(new global::VideoClub.MovieSearchProxy.SearchRequestBody(((string)(inValues[0]))));
            // The cast to the interface is needed because BeginSearch is implemented explicitly
            // and cannot be called through the class type.
            return ((global::VideoClub.MovieSearchProxy.MovieSearchSoap)(this)).BeginSearch(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and unwraps the response body. An EndSearch exception passes through here,
        /// so no output array is produced for a failed call.
        /// </summary>
        private object[] OnEndSearch(global::System.IAsyncResult result) {
            global::VideoClub.MovieSearchProxy.SearchResponse retVal = ((global::VideoClub.MovieSearchProxy.MovieSearchSoap)(this)).EndSearch(result);
            // Element 0 becomes SearchCompletedEventArgs.Result. A missing SearchResult arrives as
            // null, which callers treat as no movie found.
            return new object[] {
                    retVal.Body.SearchResult};
        }
        
        /// <summary>
        /// state is the InvokeAsyncCompletedEventArgs built by the base class. With no subscriber,
        /// the outcome of the call is dropped.
        /// </summary>
        private void OnSearchCompleted(object state) {
            if ((this.SearchCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SearchCompleted(this, new global::VideoClub.MovieSearchProxy.SearchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Returns at once, and the result arrives through SearchCompleted.
        /// </summary>
        public void SearchAsync(string title) {
            if ((this.onBeginSearchDelegate == null)) {
                this.onBeginSearchDelegate = new BeginOperationDelegate(this.OnBeginSearch);
            }
            if ((this.onEndSearchDelegate == null)) {
                this.onEndSearchDelegate = new EndOperationDelegate(this.OnEndSearch);
            }
            if ((this.onSearchCompletedDelegate == null)) {
                this.onSearchCompletedDelegate = new global::System.Threading.SendOrPostCallback(this.OnSearchCompleted);
            }
            // The user state is null, so handlers cannot tell overlapping calls on the same client
            // apart by state.
            base.InvokeAsync(this.onBeginSearchDelegate, new object[] {
                        title}, this.onEndSearchDelegate, this.onSearchCompletedDelegate, null);
        }
        
        /// <summary>
        /// Makes base.Channel the nested channel class instead of a channel created at run time.
        /// </summary>
        protected override global::VideoClub.MovieSearchProxy.MovieSearchSoap CreateChannel() {
            return new MovieSearchSoapClientChannel(this);
        }
        
        /// <summary>
        /// Turns each interface call into a BeginInvoke or EndInvoke by operation name, with the
        /// request passed as the only argument.
        /// </summary>
        private class MovieSearchSoapClientChannel : ChannelBase<global::VideoClub.MovieSearchProxy.MovieSearchSoap>, global::VideoClub.MovieSearchProxy.MovieSearchSoap {
            
            public MovieSearchSoapClientChannel(global::System.ServiceModel.ClientBase<global::VideoClub.MovieSearchProxy.MovieSearchSoap> client) : 
                    base(client) {
            }
            
            public global::System.IAsyncResult BeginSearch(global::VideoClub.MovieSearchProxy.SearchRequest request, global::System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] {
                        request};
                // "Search" must match the operation name that the contract derives from
                // BeginSearch and EndSearch.
                return base.BeginInvoke("Search", _args, callback, asyncState);
            }
            
            public global::VideoClub.MovieSearchProxy.SearchResponse EndSearch(global::System.IAsyncResult result) {
                // Empty because Search has no out parameters to fill.
                object[] _args = new object[0];
                // The returned object is cast to the response wrapper whose Body OnEndSearch
                // reads.
                return ((global::VideoClub.MovieSearchProxy.SearchResponse)(base.EndInvoke("Search", _args, result)));
            }
        }
    }
}
