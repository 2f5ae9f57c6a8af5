// Stand-in for the Facebook SDK's FB: holds the platform implementation a compiled loader hands over when it starts.
using Facebook;
using UnityEngine;

public sealed class FB : ScriptableObject
{
	static IFacebook facebook;

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		void Start()
		{
			FB.facebook = fb;
			Destroy(this);
		}
	}
}
