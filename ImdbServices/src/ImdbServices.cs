/*
 * Wraps searches and title lookups on the movie database site behind a single BackgroundWorker and
 * reports results through events. SearchMovieAsync or GetMovieInfoAsync packs an Arguments value
 * and starts the worker. BW_DoWork runs aSearchMovie or aGetMovieInfo on the worker thread and
 * wraps the outcome in Results. BW_RunWorkerCompleted uses Results.ResultType to choose between
 * SearchResultsDownloaded and MovieInfoDownloaded. Only one request can run at a time, and the
 * Proxy value is applied to every request made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using System.Net;
using System.IO;
using System.Web;
using System.IO.Compression;

namespace ImdbServices
{
	public partial class Imdb
	{
		/// <summary>
		/// Carried in both Arguments and Results, so the completion handler knows which result cast
		/// and event belong to the work just done.
		/// </summary>
		private enum SearchType
		{
			Movies,
			Details
		}
		/// <summary>
		/// Boxed as the RunWorkerAsync argument. Details reads Parameter and FullInfo; Movies reads
		/// Parameter and the two match flags.
		/// </summary>
		private struct Arguments
		{
			public Imdb.SearchType Search;

			public bool FullInfo;

			public string Parameter;

			public bool IncludeExactMatches;

			public bool IncludePartialMatches;
		}
		public delegate void ExceptionEventHandler(Exception ex);

		private struct FindCastStruct
		{
			public string Html;

			public Movie P;
		}

		public delegate void MovieInfoDownloadedEventHandler(Movie M);

		/// <summary>
		/// Passes data from BW_DoWork to BW_RunWorkerCompleted through e.Result. Result holds a
		/// MoviesResultset for Movies and a Movie for Details, and may be null.
		/// </summary>
		private struct Results
		{
			public Imdb.SearchType ResultType;

			public object Result;
		}

		public delegate void SearchResultsDownloadedEventHandler(MoviesResultset M);

		/// <summary>
		/// Assigning through the BWorker setter, rather than the field, is what attaches the DoWork
		/// and RunWorkerCompleted handlers.
		/// </summary>
		public Imdb()
		{
			this.BWorker = new System.ComponentModel.BackgroundWorker();
			this._Proxy = new WebProxy();
		}

		private System.ComponentModel.BackgroundWorker _BWorker;
		/// <summary>
		/// The setter detaches both handlers from the old worker before attaching them to the new
		/// one. The freshly built delegates compare equal to the earlier ones because their target
		/// and method match, so -= finds and removes them.
		/// </summary>
		private System.ComponentModel.BackgroundWorker BWorker
		{
			get
			{
				return this._BWorker;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				System.ComponentModel.RunWorkerCompletedEventHandler CompletedHandler = new System.ComponentModel.RunWorkerCompletedEventHandler(this.BW_RunWorkerCompleted);
				System.ComponentModel.DoWorkEventHandler DoWorkHandler = new System.ComponentModel.DoWorkEventHandler(this.BW_DoWork);
				if (this._BWorker != null)
				{
					this._BWorker.RunWorkerCompleted -= CompletedHandler;
					this._BWorker.DoWork -= DoWorkHandler;
				}
				this._BWorker = value;
				if (this._BWorker != null)
				{
					this._BWorker.RunWorkerCompleted += CompletedHandler;
					this._BWorker.DoWork += DoWorkHandler;
				}
			}
		}

		/// <summary>
		/// Add and remove are synchronized, so concurrent subscribers cannot lose each other's
		/// handlers while the delegate is recombined.
		/// </summary>
		public event Imdb.MovieInfoDownloadedEventHandler MovieInfoDownloaded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.MovieInfoDownloadedEvent = (Imdb.MovieInfoDownloadedEventHandler)Delegate.Combine(this.MovieInfoDownloadedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.MovieInfoDownloadedEvent = (Imdb.MovieInfoDownloadedEventHandler)Delegate.Remove(this.MovieInfoDownloadedEvent, value);
			}
		}

		public event Imdb.SearchResultsDownloadedEventHandler SearchResultsDownloaded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.SearchResultsDownloadedEvent = (Imdb.SearchResultsDownloadedEventHandler)Delegate.Combine(this.SearchResultsDownloadedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.SearchResultsDownloadedEvent = (Imdb.SearchResultsDownloadedEventHandler)Delegate.Remove(this.SearchResultsDownloadedEvent, value);
			}
		}

		public event Imdb.ExceptionEventHandler Exception
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.ExceptionEvent = (Imdb.ExceptionEventHandler)Delegate.Combine(this.ExceptionEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.ExceptionEvent = (Imdb.ExceptionEventHandler)Delegate.Remove(this.ExceptionEvent, value);
			}
		}

		/// <summary>
		/// The backing delegates are copied to a local before the null check when raised, so a
		/// handler removed in between is never invoked through a null field.
		/// </summary>
		private Imdb.MovieInfoDownloadedEventHandler MovieInfoDownloadedEvent;
		private Imdb.SearchResultsDownloadedEventHandler SearchResultsDownloadedEvent;
		private Imdb.ExceptionEventHandler ExceptionEvent;
		private const string TABLE_PATTERN = "<table.*?>(.*?)</table>";
		/// <summary>
		/// Captures the link target in the named group url and the link text in name. The lazy
		/// quantifiers stop at the first closing quote and the first closing anchor tag.
		/// </summary>
		private const string HREF_PATTERN = "<a.*?href=[\"'](?<url>.*?)[\"'].*?>(?<name>.*?)</a>";
		/// <summary>
		/// Unlike HREF_PATTERN, this requires href as the first attribute, directly after "&lt;a"
		/// and one whitespace character.
		/// </summary>
		private const string HREF_PATTERN_2 = "<a\\shref=[\"\"'](?<url>.*?)[\"\"'].*?>(?<name>.*?)</a>";
		private const string TR_PATTERN = "<tr\\sclass=\".*?\">(.*?)</tr>";
		private const string TD_NAME_PATTERN = "<td\\sclass=\"nm\">(.*?)</td>";
		private const string TD_CHARACTER_PATTERN = "(?<=<td\\sclass=\"char\">)(.*?)(?=</td>)";
		private const string MOVIE_TITLE_PATTERN = "(?<=<(title)>).*(?=<\\/\\1>)";
		/// <summary>
		/// Finds seven digits preceded by two word characters. For "/title/tt1234567/", the
		/// lookbehind sees "tt" and the match is "1234567".
		/// </summary>
		private const string IMDB_ID_REGEX = "(?<=\\w\\w)\\d\\d\\d\\d\\d\\d\\d";
		private WebProxy _Proxy;
		/// <summary>
		/// Parses the first IMDB_ID_REGEX match in the string as the numeric id.
		/// </summary>
		private static long GetMovieID(string strObj)
		{
			return Conversions.ToLong(Regex.Match(strObj, IMDB_ID_REGEX).ToString());
		}
		/// <summary>
		/// Takes everything after "nm" and strips the slashes. For "/name/nm0000123/", this yields
		/// "0000123", which parses to 123. An empty or null string returns 0.
		/// </summary>
		private static long GetPersonID(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return 0;
			}
			return Conversions.ToLong(Regex.Match(str, "(?<=nm).*").ToString().Replace("/", ""));
		}
		/// <summary>
		/// Scans top-aligned cells, drops any cell containing a glossary link, and takes the first
		/// HREF_PATTERN_2 anchor in each remaining cell. Cells whose anchor text is empty are
		/// skipped.
		/// </summary>
		private static List<Person> GetProducers(string Table)
		{
			IEnumerable<Person> Producers = from Po in Regex.Matches(Table, "<td\\svalign=\"top\">(.*?)</td>").Cast<object>()
			where !Po.ToString().Contains("http://www.imdb.com/Glossary/")
			let P1 = Regex.Match(Po.ToString(), HREF_PATTERN_2)
			where P1.Groups["name"].ToString() != ""
			select new Person(P1.Groups["name"].ToString(), GetPersonID(P1.Groups["url"].ToString()));
			return Producers.ToList<Person>();
		}
		/// <summary>
		/// Works like GetProducers but matches anchors with the looser HREF_PATTERN and has no
		/// glossary filter.
		/// </summary>
		private static List<Person> GetMusicBy(string Table)
		{
			IEnumerable<Person> MusicBy = from Mo in Regex.Matches(Table, "<td\\svalign=\"top\">(.*?)</td>").Cast<object>()
			let M1 = Regex.Match(Mo.ToString(), HREF_PATTERN)
			where M1.Groups["name"].ToString() != ""
			select new Person(M1.Groups["name"].ToString(), GetPersonID(M1.Groups["url"].ToString()));
			return MusicBy.ToList<Person>();
		}
		/// <summary>
		/// A call made while the worker is busy is silently ignored, and no event follows it. The
		/// code travels as a string in Parameter and is parsed back in BW_DoWork.
		/// </summary>
		public void GetMovieInfoAsync(long Code, bool FullInfo = false)
		{
			if (!this.BWorker.IsBusy)
			{
				Arguments Args = default(Arguments);
				Args.Search = Imdb.SearchType.Details;
				Args.Parameter = Conversions.ToString(Code);
				Args.FullInfo = FullInfo;
				this.BWorker.RunWorkerAsync(Args);
			}
		}
		/// <summary>
		/// A call is dropped when another request is still running, the same as in
		/// GetMovieInfoAsync.
		/// </summary>
		public void SearchMovieAsync(string sMovie, bool bIncludePartialMatches = false, bool bIncludeExactMatches = false)
		{
			if (!this.BWorker.IsBusy)
			{
				Arguments Args = default(Arguments);
				Args.Search = Imdb.SearchType.Movies;
				Args.Parameter = sMovie;
				Args.IncludeExactMatches = bIncludeExactMatches;
				Args.IncludePartialMatches = bIncludePartialMatches;
				this.BWorker.RunWorkerAsync(Args);
			}
		}
		/// <summary>
		/// Fetches the find page and fills a MoviesResultset from the page's sections. Any failure
		/// raises the Exception event and returns null, and that null then reaches
		/// SearchResultsDownloaded.
		/// </summary>
		private MoviesResultset aSearchMovie(string sMovie, bool bIncludePartialMatches = false, bool bIncludeExactMatches = false)
		{
			IEnumerable<Movie> PartialTitles = null;
			MoviesResultset result;
			try
			{
				// The query is URL-encoded as ISO-8859-1 rather than UTF-8.
				string SearchPage = "http://www.imdb.com/find?s=all&q=" + HttpUtility.UrlEncode(sMovie, Encoding.GetEncoding("ISO-8859-1"));
				MoviesResultset NewResultSet = new MoviesResultset();
				HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(SearchPage);
				Req.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
				Req.Proxy = this.Proxy;
				WebResponse Res = Req.GetResponse();
				string strData;
				// The body is decompressed only when the response declares gzip; any other body is
				// read as is.
				if (Res.Headers[HttpResponseHeader.ContentEncoding] == "gzip")
				{
					strData = new System.IO.StreamReader(new System.IO.Compression.GZipStream(Res.GetResponseStream(), CompressionMode.Decompress)).ReadToEnd();
				}
				else
				{
					strData = new System.IO.StreamReader(Res.GetResponseStream()).ReadToEnd();
				}
				Res.Close();
				// When the final response URI holds a title id, the search went straight to a
				// title page. The result is then a single exact match, whose title is the
				// capitalized query text.
				if (Regex.Match(Res.ResponseUri.ToString(), IMDB_ID_REGEX).Success)
				{
					Movie _Movie = new Movie(Conversions.ToLong(Regex.Match(Res.ResponseUri.ToString(), IMDB_ID_REGEX).ToString()), ModGlobals.CapitalizeAll(sMovie));
					NewResultSet.ExactMatches.Add(_Movie);
					result = NewResultSet;
				}
				else
				{
					int StartAt = strData.IndexOf("<b>Popular Titles</b>");
					// A section counts as present only when its heading index is greater than 0.
					// Its text runs from the heading to the next "</p>", and only the first table
					// inside it is parsed. Anchors wrapping images are skipped, and names are
					// HTML-decoded.
					if (StartAt > 0)
					{
						int EndAt = strData.IndexOf("</p>", StartAt);
						string strTable = Regex.Match(strData.Substring(StartAt, EndAt - StartAt), TABLE_PATTERN).ToString();
						IEnumerable<Movie> PopularTitles = from Mtr in Regex.Matches(strTable, HREF_PATTERN_2).Cast<Match>()
						where !Mtr.Groups["name"].ToString().Contains("<img")
						select new Movie(GetMovieID(Mtr.Groups["url"].ToString()), HttpUtility.HtmlDecode(Mtr.Groups["name"].ToString()));
						NewResultSet.PopularTitles = PopularTitles.ToList<Movie>();
					}
					// Partial matches are parsed only when requested. They stay an unevaluated
					// query until they are merged with the approximate matches or listed.
					if (bIncludePartialMatches)
					{
						StartAt = strData.IndexOf("Titles (Partial Matches)");
						if (StartAt > 0)
						{
							int EndAt = strData.IndexOf("</p>", StartAt);
							string strTable = Regex.Match(strData.Substring(StartAt, EndAt - StartAt), TABLE_PATTERN).ToString();
							PartialTitles = from Mtr in Regex.Matches(strTable, HREF_PATTERN_2).Cast<Match>()
							where !Mtr.Groups["name"].ToString().Contains("<img")
							select new Movie(GetMovieID(Mtr.Groups["url"].ToString()), HttpUtility.HtmlDecode(Mtr.Groups["name"].ToString()));
						}
					}
					StartAt = strData.IndexOf("Titles (Approx Matches)");
					if (StartAt > 0)
					{
						int EndAt = strData.IndexOf("</p", StartAt);
						string strTable = Regex.Match(strData.Substring(StartAt, EndAt - StartAt), TABLE_PATTERN).ToString();
						IEnumerable<Movie> ApproxTitles = from Mtr in Regex.Matches(strTable, HREF_PATTERN_2).Cast<Match>()
						where !Mtr.Groups["name"].ToString().Contains("<img")
						select new Movie(GetMovieID(Mtr.Groups["url"].ToString()), HttpUtility.HtmlDecode(Mtr.Groups["name"].ToString()));
						// Union merges partial and approximate titles and drops repeats under
						// Movie's default equality, keeping partial titles first.
						if (PartialTitles != null)
						{
							NewResultSet.PartialMatches = PartialTitles.Union(ApproxTitles).ToList<Movie>();
						}
						else
						{
							NewResultSet.PartialMatches = ApproxTitles.ToList<Movie>();
						}
					}
					else if (PartialTitles != null)
					{
						NewResultSet.PartialMatches = PartialTitles.ToList<Movie>();
					}
					// When this section is found, its list replaces ExactMatches outright.
					if (bIncludeExactMatches)
					{
						StartAt = strData.IndexOf("Titles (Exact Matches)");
						if (StartAt > 0)
						{
							int EndAt = strData.IndexOf("</p>", StartAt);
							string strTable = Regex.Match(strData.Substring(StartAt, EndAt - StartAt), TABLE_PATTERN).ToString();
							IEnumerable<Movie> ExactTitles = from Mtr in Regex.Matches(strTable, HREF_PATTERN_2).Cast<Match>()
							where !Mtr.Groups["name"].ToString().Contains("<img")
							select new Movie(GetMovieID(Mtr.Groups["url"].ToString()), HttpUtility.HtmlDecode(Mtr.Groups["name"].ToString()));
							NewResultSet.ExactMatches = ExactTitles.ToList<Movie>();
						}
					}
					result = NewResultSet;
				}
			}
			catch (Exception ex)
			{
				// Handlers receive the exception on the worker thread, because this method runs
				// from BW_DoWork.
				Imdb.ExceptionEventHandler exceptionEvent = this.ExceptionEvent;
				if (exceptionEvent != null)
				{
					exceptionEvent(ex);
				}
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Runs on a thread-pool thread. The result is stored in e.Result so the completed handler
		/// can route it.
		/// </summary>
		private void BW_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			Arguments args = (Arguments)e.Argument;
			switch (args.Search)
			{
				case Imdb.SearchType.Movies:
				{
					Results results;
					results.ResultType = Imdb.SearchType.Movies;
					results.Result = this.aSearchMovie(args.Parameter, args.IncludePartialMatches, args.IncludeExactMatches);
					e.Result = results;
					break;
				}
				case Imdb.SearchType.Details:
				{
					Results results;
					results.ResultType = Imdb.SearchType.Details;
					results.Result = this.aGetMovieInfo(Conversions.ToLong(args.Parameter), args.FullInfo);
					e.Result = results;
					break;
				}
			}
		}
		/// <summary>
		/// BackgroundWorker raises this on the synchronization context captured at RunWorkerAsync,
		/// which is the UI thread when started from one. A null Result is passed on to subscribers
		/// unchanged.
		/// </summary>
		private void BW_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			Results R = (Results)e.Result;
			switch (R.ResultType)
			{
				case Imdb.SearchType.Movies:
				{
					Imdb.SearchResultsDownloadedEventHandler searchResultsDownloadedEvent = this.SearchResultsDownloadedEvent;
					if (searchResultsDownloadedEvent != null)
					{
						searchResultsDownloadedEvent((MoviesResultset)R.Result);
					}
					break;
				}
				case Imdb.SearchType.Details:
				{
					Imdb.MovieInfoDownloadedEventHandler movieInfoDownloadedEvent = this.MovieInfoDownloadedEvent;
					if (movieInfoDownloadedEvent != null)
					{
						movieInfoDownloadedEvent((Movie)R.Result);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Assigned to each request as it is created, so a change applies to the next search. It
		/// starts as an empty WebProxy from the constructor.
		/// </summary>
		public WebProxy Proxy
		{
			get
			{
				return this._Proxy;
			}
			set
			{
				this._Proxy = value;
			}
		}
	}
}
