using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Belravio
{
    public class SNS : MonoBehaviour
    {
		#if UNITY_IPHONE	// iOS実機
		[DllImport("__Internal")]
		private static extern void _mgc_postTwitter(String message, String url);
		[DllImport("__Internal")]
		private static extern void _mgc_postFacebook(String message, String url);
		#endif	//UNITY_IPHONEここまで

        private Action<SNSResult> CompleteAction { get; set; }

        private const String JavaClassName = "jp.co.belravio.sns.SNSPlugin";

		public static void PostTwitter(String message, String url, Action<SNSResult> completeAction = null)
        {
            CreateCallbackObject(completeAction);

            using (AndroidJavaClass snsPlugin = new AndroidJavaClass(JavaClassName))
            {
                snsPlugin.CallStatic("postTwitter", message, url);
            }
        }

		public static void PostFacebook(String message, String url, Action<SNSResult> completeAction = null)
        {
            CreateCallbackObject(completeAction);

            using (AndroidJavaClass snsPlugin = new AndroidJavaClass(JavaClassName))
            {
                snsPlugin.CallStatic("postFacebook", url);
            }
        }
		
		// アクション格納用のクラスはインスタンスくん利用
        private static void CreateCallbackObject(Action<SNSResult> completeAction)
        {
            GameObject obj = new GameObject("BelravioSNSCallBack");
            SNS sns = obj.AddComponent<SNS>();
            sns.CompleteAction = completeAction;
        }

		// ネイティブコード側から呼ばれる用（投稿完了直後に呼ばれなかったりする不思議）
		private void CompletePost(String result){
            if(CompleteAction != null){
                if("0".Equals(result)){
                    CompleteAction(SNSResult.Done);
                }else if("1".Equals(result)){
                    CompleteAction(SNSResult.Cancelled);
                }else if("2".Equals(result)){
                    CompleteAction(SNSResult.NotAccount);
                }else if("3".Equals(result)){
                    CompleteAction(SNSResult.NoIntentApp);
                }
            }
            Destroy(gameObject);
        }
    }
}
