// Stand-in for the Facebook SDK's FB: the compiled loader that makes the platform implementation when it starts.
using Facebook;
using UnityEngine;

public static class FB
{
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		// Like the SDK, the loader makes the platform component (through fb), then removes itself.
		void Start()
		{
			_ = fb;
			Destroy(this);
		}
	}
}
