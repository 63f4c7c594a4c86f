/*
 * Logging wrappers: the D overloads carry Conditional("DEBUG"), so without that symbol the
 * compiler removes each call and its argument evaluation, while W and E print through Unity's
 * console only when Debug.isDebugBuild is true.
 */
using System;
using UnityEngine;

namespace Belravio
{
    public static class Log
    {
		[System.Diagnostics.Conditional("DEBUG")]
		public static void D(object message)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		public static void D(String format, params object[] args)
		{
		}
		
		public static void W(object message)
		{
			if (Debug.isDebugBuild) {
				Debug.LogWarning(message);
			}
			
		}
		
        public static void W(String format, params object[] args)
		{
			if (Debug.isDebugBuild) {
				Debug.LogWarningFormat(format, args);
			}
		}
		
        public static void E(object message)
		{
			if (Debug.isDebugBuild) {
				Debug.LogError(message);
			}
		}
		
        public static void E(String format, params object[] args)
		{
			if (Debug.isDebugBuild) {
            	Debug.LogErrorFormat(format, args);
			}
        }
    }
}
