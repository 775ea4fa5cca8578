/*
 * Holds one film's details. Only the ID and title are set at creation, and every other property
 * stays null, Year included, until filled.
 */
using System.Collections.Generic;

namespace ImdbServices
{
	public class Movie
	{
		public Movie(long id, string title)
		{
			this.ImdbID = id;
			this.Title = title;
		}

		public long ImdbID { get; set; }
		public string Title { get; set; }
		public int? Year { get; set; }
		public string Description { get; set; }
		public string ImageURL { get; set; }
		public List<Person> Directors { get; set; }
		public List<Person> Actors { get; set; }
		public List<Person> Producers { get; set; }
		public List<Person> MusicBy { get; set; }
		public List<string> Genres { get; set; }
		public List<string> Languages { get; set; }
	}
}
