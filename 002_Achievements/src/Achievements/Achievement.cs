namespace Achievements
{
	/// <summary>
	/// represents a single Sytavan game achievement
	/// </summary>
	public class Achievement
	{
		/// <summary>
		/// Only the constructor assigns this field and Name has no setter, so the name stays fixed
		/// after construction like the other three.
		/// </summary>
		private string m_name;
		private readonly string m_id;
		private readonly string m_eventString;
		/// <summary>
		/// No range is enforced, so a zero or negative threshold is stored as given.
		/// </summary>
		private readonly int m_threshold;

		/// <summary>
		/// initializes this achievement with values
		/// </summary>
		/// <param name="name">this achievement's name</param>
		/// <param name="id">this achievement's identifier</param>
		/// <param name="eventString">the game event that triggers this achievement</param>
		/// <param name="threshold">score required to attain the achievement</param>
		public Achievement(string name, string id, string eventString, int threshold)
		{
			// Name, id, event and threshold are fixed here; Points, Description, Message, BadgeUrl
			// and BadgeEtag are filled in later and stay 0 or null until set.
			m_name = name;
			m_id = id;
			m_eventString = eventString;
			m_threshold = threshold;
		}

		/// <summary>
		/// this achievement's name
		/// </summary>
		public string Name { get { return m_name; } }
		/// <summary>
		/// this achievement's identifier
		/// </summary>
		public string Id { get { return m_id; } }
		/// <summary>
		/// the game event that triggers this achievement
		/// </summary>
		public string EventString { get { return m_eventString; } }
		/// <summary>
		/// score required to attain the achievement
		/// </summary>
		public int Threshold { get { return m_threshold; } }

		/// <summary>
		/// number of points awarded for this achievement
		/// </summary>
		public int Points { get; set; }
		/// <summary>
		/// this achievement's description
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// short message displayed to new achievers
		/// </summary>
		public string Message { get; set; }
		/// <summary>
		/// url for achievement badge image
		/// </summary>
		public string BadgeUrl { get; set; }
		/// <summary>
		/// key for local caching of badge image
		/// </summary>
		public string BadgeEtag { get; set; }
	}
}
