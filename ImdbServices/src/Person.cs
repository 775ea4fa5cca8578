/*
 * Pairs a person's name with a numeric ID; both can change later.
 */
namespace ImdbServices
{
	public class Person
	{
		public Person(string name, long id)
		{
			this.Name = name;
			this.ID = id;
		}

		public string Name { get; set; }
		public long ID { get; set; }
	}
}
