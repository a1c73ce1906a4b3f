// Stand-in for Unity's Screen: a portrait phone screen of 720x1280 pixels; orientation settings are only held.
namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }

		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
