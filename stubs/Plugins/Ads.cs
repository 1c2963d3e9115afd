// Stand-ins for the mobile ads plug-in's request and size types: the game's ad client interfaces name
// them and nothing calls a member, so they stay empty. No ad service is reached.
namespace GoogleMobileAds.Api
{
	public class AdSize { }

	public class AdRequest { }
}
