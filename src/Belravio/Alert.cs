using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Belravio
{
    public static class Alert
    {
		#if UNITY_IPHONE	// iOS実機
		[DllImport("__Internal")]
		private static extern void _mgc_showAlert(String title, String message, String closeLabel);
		#endif	//UNITY_IPHONEここまで

        private const String JavaClassName = "jp.co.belravio.alert.AlertPlugin";

		public static void Show(String title, String message, String closeLabel="OK", bool toast = false)
        {
			#if UNITY_IPHONE
			_mgc_showAlert(title, message, closeLabel);
			#else
            using (AndroidJavaClass alertPlugin = new AndroidJavaClass(JavaClassName))
            {
				if(toast){
					alertPlugin.CallStatic("showToast", message);
				}else{
					alertPlugin.CallStatic("showAlert", title, message, closeLabel);
				}
            }
			#endif
        }
    }
}
