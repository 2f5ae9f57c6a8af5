// Stand-in for the Facebook SDK's IFacebook: the platform implementation (no member is called here).
namespace Facebook
{
	public interface IFacebook
	{
	}
}
