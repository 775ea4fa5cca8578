/*
 * Downloads a film's title page through the configured proxy, accepting gzip, and scrapes it with
 * regular expressions into a Movie. The title and year come from the heading, and directors,
 * genres, languages, plot and poster come from labelled sections. Actors come from the cast table.
 * FindSection starts every section search at its label, and any exception goes to ExceptionEvent,
 * with null as the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.CompilerServices;
using System.Net;
using System.IO;
using System.Web;
using System.IO.Compression;

namespace ImdbServices
{
	public partial class Imdb
	{
		public MoviesResultset SearchMovie(string sMovie, bool bIncludePartialMatches, bool bIncludeExactMatches)
		{
			return this.aSearchMovie(sMovie, bIncludePartialMatches, bIncludeExactMatches);
		}
		public Movie GetMovieInfo(long Code, bool FullInfo)
		{
			return this.aGetMovieInfo(Code, FullInfo);
		}
		private string GetPage(string Url)
		{
			HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(Url);
			Req.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip,deflate");
			Req.Proxy = this.Proxy;
			WebResponse Res = Req.GetResponse();
			Stream ResStream = Res.GetResponseStream();
			// The body is unpacked only when the response names gzip; any other encoding is read
			// as sent.
			if (Res.Headers[HttpResponseHeader.ContentEncoding] == "gzip")
			{
				ResStream = new GZipStream(ResStream, CompressionMode.Decompress);
			}
			string strData = new StreamReader(ResStream).ReadToEnd();
			Res.Close();
			return strData;
		}
		/// <summary>
		/// Pattern is tried only from the first occurrence of Head onward. A missing label gives an
		/// empty string, and so does a failed match, because group 1 of a failed Match reads as
		/// empty.
		/// </summary>
		private static string FindSection(string Html, string Head, string Pattern)
		{
			int StartAt = Html.IndexOf(Head);
			if (StartAt < 0)
			{
				return "";
			}
			return Regex.Match(Html.Substring(StartAt), Pattern).Groups[1].ToString();
		}
		private static Person GetPerson(Match M)
		{
			return new Person(HttpUtility.HtmlDecode(M.Groups["name"].ToString()), GetPersonID(M.Groups["url"].ToString()));
		}
		private static List<string> GetNames(string Html)
		{
			return (from N in Regex.Matches(Html, HREF_PATTERN).Cast<Match>()
			select HttpUtility.HtmlDecode(N.Groups["name"].ToString())).ToList<string>();
		}
		/// <summary>
		/// Writes through Cast.P, which is the caller's Movie, so nothing is returned. A row adds
		/// an actor only when its name cell holds a link; other rows are dropped.
		/// </summary>
		private static void FindCast(FindCastStruct Cast)
		{
			Cast.P.Actors = (from Tr in Regex.Matches(Cast.Html, TR_PATTERN).Cast<Match>()
			let A = Regex.Match(Regex.Match(Tr.ToString(), TD_NAME_PATTERN).ToString(), HREF_PATTERN)
			where A.Success
			select GetPerson(A)).ToList<Person>();
		}
		private Movie aGetMovieInfo(long Code, bool FullInfo)
		{
			Movie result;
			try
			{
				// The code is zero-padded to seven digits, so 133093 gives tt0133093; longer codes
				// are kept whole.
				string TitlePage = "http://www.imdb.com/title/tt" + Code.ToString("0000000") + "/";
				string strData = this.GetPage(TitlePage);
				string Div = "<div.*?>(.*?)</div>";
				// A decoded heading "Heat (1995)" gives group 1 "Heat" and group 2 "1995". The
				// greedy first group makes the last " (dddd)" the year.
				Match T = Regex.Match(HttpUtility.HtmlDecode(Regex.Match(strData, MOVIE_TITLE_PATTERN).ToString()), "^(.*)\\s\\((\\d{4})\\)");
				Movie _Movie = new Movie(Code, T.Groups[1].ToString());
				// A heading without a four-digit year leaves group 2 empty, the conversion throws,
				// and the method returns null.
				_Movie.Year = Conversions.ToInteger(T.Groups[2].ToString());
				_Movie.Directors = (from D in Regex.Matches(FindSection(strData, "<h5>Director", Div), HREF_PATTERN).Cast<Match>()
				select GetPerson(D)).ToList<Person>();
				_Movie.Genres = GetNames(FindSection(strData, "<h5>Genre", Div));
				_Movie.Languages = GetNames(FindSection(strData, "<h5>Language", Div));
				_Movie.Description = HttpUtility.HtmlDecode(FindSection(strData, "<h5>Plot", Div)).Trim();
				_Movie.ImageURL = HttpUtility.HtmlDecode(FindSection(strData, "name=\"poster\"", "<img.*?src=\"(.*?)\""));
				FindCastStruct Cast = default(FindCastStruct);
				Cast.Html = Regex.Match(strData, TABLE_PATTERN).ToString();
				Cast.P = _Movie;
				Imdb.FindCast(Cast);
				// Costs a second request. Without it, Producers and MusicBy stay null.
				if (FullInfo)
				{
					string strCredits = this.GetPage(TitlePage + "fullcredits");
					_Movie.Producers = GetProducers(FindSection(strCredits, "<h5>Produced by", TABLE_PATTERN));
					_Movie.MusicBy = GetMusicBy(FindSection(strCredits, "<h5>Original Music by", TABLE_PATTERN));
				}
				result = _Movie;
			}
			catch (Exception ex)
			{
				// Copied to a local so that the null check and the call use the same delegate.
				Imdb.ExceptionEventHandler exceptionEvent = this.ExceptionEvent;
				if (exceptionEvent != null)
				{
					exceptionEvent(ex);
				}
				result = null;
			}
			return result;
		}
	}
}
