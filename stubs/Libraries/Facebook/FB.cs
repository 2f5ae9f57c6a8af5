// Stand-in for the Facebook SDK's FB: the compiled loader that makes the platform implementation.
using Facebook;
using UnityEngine;

public static class FB
{
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}
}
