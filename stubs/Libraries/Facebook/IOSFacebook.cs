// Stand-in for the Facebook SDK's IOSFacebook: the sign-in service, with no network here.
using UnityEngine;

namespace Facebook
{
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}
}
