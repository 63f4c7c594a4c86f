// Stand-in for the nend ad banner plug-in (not nend's code): prints what the banner would do.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public void Show()
		{
			Engine.Print("[nend] banner shown");
		}

		public void Hide()
		{
			Engine.Print("[nend] banner hidden");
		}
	}
}
