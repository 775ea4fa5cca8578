/*
 * Holds search results in three lists, each starting empty, never null.
 */
using System.Collections.Generic;

namespace ImdbServices
{
	public class MoviesResultset
	{
		public List<Movie> PopularTitles { get; set; } = new List<Movie>();
		public List<Movie> ExactMatches { get; set; } = new List<Movie>();
		public List<Movie> PartialMatches { get; set; } = new List<Movie>();
	}
}
