// Stand-in for Unity's bridge to Android and for the device's native side (not Unity's code):
// each static call is printed and recorded; the calls that open a native view keep its buttons on
// screen until one is pressed, which sends its callback as UnitySendMessage does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		const string Game = "GameNativeCallback", Home = "HomeNativeCallback", Post = "BelravioSNSCallBack";

		/// <summary>
		/// Button, object, method and message of each native view. The purchase dialog answers
		/// unpaid: it has only cancel.
		/// </summary>
		static readonly Dictionary<string, (string button, string target, string method, string message)[]> viewButtons =
			new Dictionary<string, (string, string, string, string)[]> {
				["NativePlugin.showGameClearView"] = new[] {
					("next", Game, "GameClearNext", ""), ("movie", Game, "GameClearNextWithMovie", ""),
					("home", Game, "GameClearHome", ""), ("campaign", Game, "RequestGameClearCampaignData", "") },
				["NativePlugin.showMovieAd"] = new[] { ("watched", Game, "GameClearNext", ""), ("failed", Game, "GameClearMovieFailure", "") },
				["NativePlugin.showQuitDialog"] = new[] { ("quit", Home, "OnSelectQuitApp", ""), ("cancel", null, null, "") },
				["SNSPlugin.postFacebook"] = PostButtons(),
				["SNSPlugin.postTwitter"] = PostButtons(),
				["NativePlugin.showUnlockHardModeDialog"] = new[] { ("cancel", (string)null, (string)null, "") },
			};

		/// <summary>
		/// The views on screen, the newest last.
		/// </summary>
		internal static readonly List<string> views = new List<string>();

		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className.Substring(className.LastIndexOf('.') + 1);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			var call = className + "." + methodName;
			Engine.Print("[android] " + call + "(" + string.Join(", ", args) + ")");
			if (viewButtons.ContainsKey(call)) {
				views.Add(call);
			}
			else if (call == "NativePlugin.hideGameClearView") {
				views.Remove("NativePlugin.showGameClearView");
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// A line for each view on screen, with its buttons.
		/// </summary>
		internal static IEnumerable<string> Describe() =>
			views.Select(v => "[native view] " + v + ": " + string.Join(", ", viewButtons[v].Select(b => b.button)));

		static (string, string, string, string)[] PostButtons() => new[] { "done", "cancelled", "noaccount", "noapp" }
			.Select((button, code) => (button, Post, "CompletePost", code.ToString())).ToArray();

		/// <summary>
		/// Sends the callback of the newest view with that button and closes that view, but for
		/// the clear view, which stays until hideGameClearView.
		/// </summary>
		internal static bool Press(string button)
		{
			var view = Enumerable.Reverse(views).FirstOrDefault(v => viewButtons[v].Any(b => b.button == button));
			if (view == null) {
				return false;
			}
			var (_, target, method, message) = viewButtons[view].First(b => b.button == button);
			if (view != "NativePlugin.showGameClearView") {
				views.Remove(view);
			}
			if (target != null) {
				Engine.SendMessage(target, method, message);
			}
			return true;
		}
	}
}
