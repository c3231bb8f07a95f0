// Stand-in for GMap.NET's map providers: the stand-in map loads no tiles, so a provider is only a name to choose.
namespace GMap.NET.MapProviders
{
	/// <summary>
	/// Empty here, unlike GMap.NET, where a provider carries a name, id and projection and fetches
	/// tiles.
	/// </summary>
	public abstract class GMapProvider
	{
	}

	public class GoogleMapProvider : GMapProvider
	{
		public static readonly GoogleMapProvider Instance = new GoogleMapProvider();
	}

	public class GoogleSatelliteMapProvider : GMapProvider
	{
		public static readonly GoogleSatelliteMapProvider Instance = new GoogleSatelliteMapProvider();
	}

	public class GoogleTerrainMapProvider : GMapProvider
	{
		public static readonly GoogleTerrainMapProvider Instance = new GoogleTerrainMapProvider();
	}

	public class GoogleHybridMapProvider : GMapProvider
	{
		public static readonly GoogleHybridMapProvider Instance = new GoogleHybridMapProvider();
	}

	public class OpenStreetMapProvider : GMapProvider
	{
		public static readonly OpenStreetMapProvider Instance = new OpenStreetMapProvider();
	}

	public class OpenStreetOsmProvider : GMapProvider
	{
		public static readonly OpenStreetOsmProvider Instance = new OpenStreetOsmProvider();
	}

	public class YahooMapProvider : GMapProvider
	{
		public static readonly YahooMapProvider Instance = new YahooMapProvider();
	}

	public class YahooSatelliteMapProvider : GMapProvider
	{
		public static readonly YahooSatelliteMapProvider Instance = new YahooSatelliteMapProvider();
	}

	public class YahooHybridMapProvider : GMapProvider
	{
		public static readonly YahooHybridMapProvider Instance = new YahooHybridMapProvider();
	}

	public class BingMapProvider : GMapProvider
	{
		public static readonly BingMapProvider Instance = new BingMapProvider();
	}

	public class BingSatelliteMapProvider : GMapProvider
	{
		public static readonly BingSatelliteMapProvider Instance = new BingSatelliteMapProvider();
	}

	public class BingHybridMapProvider : GMapProvider
	{
		public static readonly BingHybridMapProvider Instance = new BingHybridMapProvider();
	}
}
