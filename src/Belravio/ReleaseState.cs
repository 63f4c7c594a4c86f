using System.Runtime.InteropServices;
using UnityEngine;

namespace Belravio
{
    public static class ReleaseState
    {
		#if UNITY_IPHONE	// iOS実機
		[DllImport("__Internal")]
		private static extern bool _mgc_isReleasedApp();
		#endif	//UNITY_IPHONEここまで

        public static bool IsReleased()
        {
#if UNITY_ANDROID && ! UNITY_EDITOR
            return true;
#elif UNITY_IPHONE && ! UNITY_EDITOR
			return _mgc_isReleasedApp();
#else
			return true;
#endif
        }
    }
}
