namespace galnovex
{
	// Settings of the game, with their default values.
	public class Config
	{
		// How many requests to show an ad it takes before one is shown.
		public long GetAdsFrequency()
		{
			return 2;
		}

		// The least time between two ads, in seconds.
		public float GetAdsInterval()
		{
			return 60f;
		}

		public string GetTryMoreLink()
		{
			return "market://search?q=kids+games";
		}
	}
}
