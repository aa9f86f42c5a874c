/*
 * Wraps a native Android ad, payment, redeem-code and web-view library behind static C# methods,
 * and relays its results back as static events. Each request method checks Application.platform.
 * On Android it calls a static method on a cached Java wrapper class, usually passing the current
 * activity. In the Windows editor several requests do nothing or return false or zeros, and on
 * other platforms many raise their failure event with a fixed reason. Results come back through
 * the public cs-prefixed instance methods of the APSDK component that init attaches to a
 * persistent, named GameObject; each parses its string argument and forwards it to the matching
 * event. Native-ad slots are tracked in two static lists shared by the load, show and callback
 * methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace ElvoTro
{
	#region 事件定义

	/// <summary>
	/// One purchasable item as parsed by csIAPListLoadSuccess; all four values are set once in the
	/// constructor and are read-only afterwards.
	/// </summary>
	public class APIAP {
		public string iapID { get; private set; }
		public string channelIAPID { get; private set; }
		public string productName { get; private set; }
		/// <summary>
		/// Whole-number price, produced by int.Parse on the trimmed JSON value, so a decimal price
		/// cannot be represented.
		/// </summary>
		public int price { get; private set; }

		public APIAP(string iapID, string channelIAPID, string productName, int price) {
			this.iapID = iapID;
			this.channelIAPID = channelIAPID;
			this.productName = productName;
			this.price = price;
		}
	}

	#endregion

	public class APSDK : MonoBehaviour
	{
		#region 常量定义
		/// <summary>
		/// Name of the GameObject that carries the APSDK component receiving native callbacks;
		/// createDelegateObj finds it by this exact name.
		/// </summary>
		private const string DELEGATE_NAME = "APSDKServiceDelegate";
		/// <summary>
		/// Name of an empty marker GameObject whose existence is the only record that init already
		/// ran.
		/// </summary>
		private const string SDK_INIT_CHECK_GAME_OBJECT_NAME = "APSDK_HAS_INITED";

		private const string BANNER_SIZE_320_50_STR = "BANNER_SIZE_320_50";
		private const string BANNER_SIZE_468_60_STR = "BANNER_SIZE_468_60";
		private const string BANNER_SIZE_728_90_STR = "BANNER_SIZE_728_90";

		/// <summary>
		/// Reason string passed to failure events when a request is made on a platform without the
		/// native wrapper.
		/// </summary>
		private const string ERROR_REASON_UNSUPPORTED_PLATFORM = "unsupported runtime platform for APSDK plugin";
		#endregion

		#region private方法

		/// <summary>
		/// App info as passed to the first init call, in the form appID-channelID; read by
		/// getChannelID off Android.
		/// </summary>
		private static string appInfoString;

		/// <summary>
		/// Both Java class handles are created lazily on first use and then reused for every later
		/// call.
		/// </summary>
		private static AndroidJavaClass apUnityWrapper;
		private static AndroidJavaClass unityPlayer;

		private static AndroidJavaClass getAPUnityWrapper() {
			if(apUnityWrapper == null) {
				apUnityWrapper = new AndroidJavaClass("com.ap.sdk.unitywrapper.APSDKUnityWrapper");
			}
			return apUnityWrapper;
		}

		private static AndroidJavaClass getUnityPlayer() {
			if (unityPlayer == null) {
				unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			}
			return unityPlayer;
		}

		private static AndroidJavaObject getCurrentActivity() {
			return getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
		}

		/// <summary>
		/// Opens a web view through the wrapper; the call is posted with runOnUiThread so the
		/// native side runs on the Android UI thread. There is no platform check, so this is meant
		/// only for Android.
		/// </summary>
		public static void startWebViewActivity(string url) {

			AndroidJavaObject currentActivity = getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
			
			currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				getAPUnityWrapper().CallStatic("startWebView", currentActivity, url);
			}));
		}

		/// <summary>
		/// Same as the one-argument overload but also forwards a title to the native startWebView.
		/// </summary>
		public static void startWebViewActivity(string url, string title) {

			AndroidJavaObject currentActivity = getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
			
			currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				getAPUnityWrapper().CallStatic("startWebView", currentActivity, url, title);
			}));
		}
		#endregion

		#region public方法
		#region 初始化相关

		/*初始化sdk，必须在其它接口之前调用，否则无法正常发布游戏 @see appInfo*/
		public static void init(string appInfo) {
			// Checking first has a side effect: on the first call hasSDKInited creates the marker
			// object, so every later init call takes the else branch and keeps the first appInfo.
			bool hasInited = hasSDKInited ();
			Debug.Log ("*****************");
			Debug.Log ("sdk init, appInfo:" + appInfo);
			if (!hasInited) {
				appInfoString = appInfo;
				// The callback receiver must exist before the native init starts, or early native
				// results would have no object to reach.
				createDelegateObj();
				if (Application.platform == RuntimePlatform.Android){
					var currentActivity = getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
					currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
						// The lambda reads the static appInfoString, which was just set above.
						getAPUnityWrapper().CallStatic("init", currentActivity, appInfoString);
					}));
				}
			} else {
				Debug.Log ("has already inited before, do not need to init again");
			}
			Debug.Log ("*****************");
		}

		/*获取当前渠道ID，用来在语言打包中识别不同渠道*/
		public static string getChannelID() {
			// Off Android the channel comes from the stored app info, so init must have been
			// called first. For "100-7", Split('-')[1] gives "7".
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				// appInfoString的格式为：应用ID-渠道ID
				return appInfoString.Split('-')[1];
			} else if (Application.platform == RuntimePlatform.Android) {
				// On Android the channel ID is asked from the native side, not parsed from
				// appInfoString.
				return getAPUnityWrapper().CallStatic<string>("getChannelID", getCurrentActivity());
			} else {
				return appInfoString.Split('-')[1];
			}
		}
		#endregion

		#region 广告相关

		/// <summary>请求插屏</summary>
		/// <param name="slotID">要加载的广告位SlotID.</param>
		public static void loadInterstitial(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {

			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("loadInterstitial", getCurrentActivity(), slotID);
			} else {
				// On platforms other than the editor and Android the failure is reported at once,
				// so callers that wait for a load result still get one.
				if (interstitialADLoadFail != null) {
					interstitialADLoadFail(slotID, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}

		/// <summary>显示插屏，在展示插屏广告之前，请先通过loadInterstitial接口请求插屏.</summary>
		/// <param name="slotID">调用该方法显示的广告位ID</param>
		public static void showInterstitial(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {

			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("showInterstitial", getCurrentActivity(), slotID);
			}
		}

		/// <summary>插屏是否可用，该方法应当在调用showInterstitial之前调用，只有返回true时才可以调用showInterstitial，返回false表示当前没有准备好的插屏广告</summary>
		/// <param name="slotID">调用该方法用来查询的广告位ID.</param>
		/// <returns>返回true表示要查询的广告位有准备好的可用插屏，否则表示没有准备好的插屏.</returns>
		public static bool isInterstitialAvaliable(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				return false;
			} else if (Application.platform == RuntimePlatform.Android) {
				// Asks the native side each time; nothing is cached in C#.
				return getAPUnityWrapper().CallStatic<bool>("isInterstitialReady", getCurrentActivity(), slotID);
			} else {
				return false;
			}
		}

		/// <summary>
		/// Unlike isInterstitialAvaliable, this checks only the local list filled by
		/// csNativeADLoadSuccess and never queries the native side.
		/// </summary>
		public static bool isNativeAvaliable(string slotID) {
			return nativeLoadedList.Contains(slotID);
		}


		/*展示开屏广告*/
		public static void showSplash(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if(Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("showSplash", getCurrentActivity(), slotID);
			} else {
				if (splashPresentFail != null) {
					splashPresentFail(slotID, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}
		
		/*展示激励视频广告*/
		public static void showRewardVideoAD() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if(Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("showVideoAD", getCurrentActivity());
			} else {
				if (rewardVideoADPresentFail != null) {
					rewardVideoADPresentFail(ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}
		
		/*请求并展示banner广告条*/
		public static void loadAndPresentBanner(string slotID, BANNER_SIZE bannerSize, int x, int y) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if (Application.platform == RuntimePlatform.Android) {
				// Android accepts only the 320x50 size; any other enum value throws before the
				// native call is made.
				if (bannerSize != BANNER_SIZE.BANNER_SIZE_320_50) {
					throw new Exception ("android ad sdk only support banner size 320 * 50. ");
				}
				getAPUnityWrapper().CallStatic("loadAndPresentBanner", getCurrentActivity(), slotID, x, y);
			} else {
				if (bannerLoadFailed != null) {
					bannerLoadFailed(slotID, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}

		/*请求原生广告*/
		public static void loadNativeAD(string slotID, int width, int height) {
			// A slot already waiting for a load result is ignored, so repeated calls do not stack
			// native requests.
			if (nativeLoadingList.Contains(slotID)) {
				Debug.Log ("native ad: " + slotID + ", is still in loading");
				return;
			}

			if (Application.platform == RuntimePlatform.Android) {
				// The slot is marked as loading only on Android; csNativeADLoadSuccess or
				// csNativeADLoadFailed later takes it off the list.
				nativeLoadingList.AddLast(slotID);
				getAPUnityWrapper().CallStatic("loadNativeAD", getCurrentActivity(), slotID, width, height);
			} else {
				if (nativeADLoadFail != null) {
					nativeADLoadFail(slotID, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}

		/*展示原生广告*/
		public static void showNativeAD(string slotID, int x, int y, int width, int height, bool fitHeight, bool showCloseBtn) {
			// Showing needs a completed load; without one, nativeADShowFailed is raised and
			// nothing reaches the native side.
			if (!isNativeAvaliable(slotID)) {
				Debug.Log ("native ad is not avaliable: " + slotID);
				if (nativeADShowFailed != null) {
					nativeADShowFailed(slotID);
				}
				return;
			}

			if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("showNativeAD", getCurrentActivity(), slotID, x, y, width, height, fitHeight, showCloseBtn);

				// One loaded entry is consumed per show, so the slot must be loaded again before
				// the next show. If a slot was loaded twice, LinkedList.Remove drops only the
				// first copy and the slot stays available once more.
				nativeLoadedList.Remove(slotID);
			} else {
				if (nativeADShowFailed != null) {
					nativeADShowFailed(slotID);
				}
			}
		}

		/*移除原生广告*/
		public static void removeNativeAD(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("removeNativeAD", getCurrentActivity(), slotID);

				// The removal event is raised here right after the native call, without waiting
				// for csNativeADRemoved.
				if (nativeADRemoved != null) {
					nativeADRemoved(slotID);
				}
			}
		}

		public static int[] getDeviceScreenSize() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				return new int[2];
			} else if (Application.platform == RuntimePlatform.Android) {
				string screenSizeStr = getAPUnityWrapper ().CallStatic<string> ("getScreenSize", getCurrentActivity ());
				// The native side returns width and height joined by '#'. For "1080#1920" the
				// result is {1080, 1920}; outside Android both values are 0.
				string[] screenSizeStrArr = screenSizeStr.Split ('#');
				return new int[2]{ int.Parse (screenSizeStrArr [0]), int.Parse (screenSizeStrArr [1]) };
			} else {
				return new int[2];
			}
		}
		
		/*显示banner广告条*/
		public static void showBanner(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("showBanner", getCurrentActivity(), slotID);
			}
		}
		
		/*隐藏banner广告条，但是仍然保留banner在内存中*/
		public static void hideBanner(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("hideBanner", getCurrentActivity(), slotID);
			}
		}

		/*隐藏并释放banner广告条，释放后，当再次需要展示banner的时候需要再次通过loadAndPresentBanner接口来创建并展示广告条*/
		public static void removeAndDestroyBanner(string slotID) {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("removeAndDestroyBanner", getCurrentActivity(), slotID);
			}
		}

		/*设置banner的位置 (android 平台不支持该方法，请使用loadAndPresentBanner设置位置)*/
		public static void setPosition(string slotID, int x, int y) {
			if (Application.platform == RuntimePlatform.Android) {
				// On Android this always throws; use loadAndPresentBanner's x and y there. On
				// other platforms the call does nothing.
				throw new Exception("android ad sdk do not support this operation.");
			}
		}

		/*视频是否可用*/
		public static bool isRewardVideoADAvaliable() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				return false;
			} else if (Application.platform == RuntimePlatform.Android) {
				return getAPUnityWrapper().CallStatic<bool>("isVideoReady");
			} else {
				return false;
			}
		}
		#endregion
		#region 广告sdk配置检测相关
		public static void shouldSDKInitedForCurrentLocal(string appid, string channel) {

			createDelegateObj();

			if (Application.platform == RuntimePlatform.WindowsEditor) {

			} else {
				// Outside the editor, including Android, no native query is made; subscribers get
				// false with reason "unknown" right away.
				if (sdkShouldInitCallback != null) {
					sdkShouldInitCallback(false, "unknown");
				}
			}
		}
		#endregion
		#region 服务器订单二次确认

		public static void checkOrder(string orderID) {
			if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("checkOrder", getCurrentActivity(), orderID);
			} else {
				// Off Android the order is reported as not completed instead of failing.
				if (CheckResultOrderNotCompleted != null) {
					CheckResultOrderNotCompleted(orderID);
				}
			}
		}
		#endregion
		#region 游戏退出和暂停回调
		public static void pauseGame() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {

			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("pauseGame", getCurrentActivity());
			}
		}

		public static bool hasSpecialExitGameMethod() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				return false;
			} else if (Application.platform == RuntimePlatform.Android) {
				return getAPUnityWrapper().CallStatic<bool>("hasSpecialExitGameMethod");
			} else {
				return false;
			}
		}

		public static bool hasSpecialPauseGameMethod() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				return false;
			} else if (Application.platform == RuntimePlatform.Android) {
				return getAPUnityWrapper().CallStatic<bool>("hasSpecialPauseGameMethod");
			} else {
				return false;
			}
		}

		public static void exitGame() {
			if (Application.platform == RuntimePlatform.WindowsEditor) {

			} else if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("exitGame", getCurrentActivity());
			}
		}
		#endregion

		#region 道具兑换



		public static void redeemCode(string code) {
			if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("redeemCode", getCurrentActivity(), code);
			} else {
				if (RedeemFailed != null) {
					// Off Android the failure is reported synchronously with error code -1.
					RedeemFailed(code, -1, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}
		#endregion
		#region 充值


		public static void pay(string orderID, string iapID) {

			if (Application.platform == RuntimePlatform.Android) {
				getAPUnityWrapper().CallStatic("pay", getCurrentActivity(), orderID, iapID);
			} else {
				if (PayFailed != null) {
					// Same -1 convention as redeemCode for platforms without the wrapper.
					PayFailed(orderID, iapID, -1, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}
		#endregion
		#region IAP列表

		public static void loadIAPList(long timeout) {

			if (Application.platform == RuntimePlatform.Android) {
				// The timeout is forwarded to the native call unchanged as a long.
				getAPUnityWrapper().CallStatic("loadIAPList", getCurrentActivity(), timeout);
			} else {
				if (IAPLoadFailed != null) {
					IAPLoadFailed(-1, ERROR_REASON_UNSUPPORTED_PLATFORM);
				}
			}
		}
		#endregion
		#endregion

		#region delegate相关

		/// <summary>
		/// Ensures a persistent GameObject named DELEGATE_NAME carries an APSDK component, creating
		/// the object or adding the component as needed. Returns false only when the object had to
		/// be created.
		/// </summary>
		private static bool createDelegateObj() {
			bool ret = true;
			GameObject delegateObj = GameObject.Find(DELEGATE_NAME);
			if (delegateObj == null) {
				ret = false;
				GameObject newDelegateObj = new GameObject(DELEGATE_NAME);
				newDelegateObj.AddComponent<APSDK>();
				// DontDestroyOnLoad keeps the receiver alive across scene changes, so callbacks
				// still arrive after a scene switch.
				DontDestroyOnLoad(newDelegateObj);
			} else if (delegateObj.GetComponent<APSDK>() == null) {
				delegateObj.AddComponent<APSDK>();
			}
			return ret;
		}

		/// <summary>
		/// Returns true if the marker object already exists. Otherwise it creates the marker and
		/// returns false, so only the first call ever sees false.
		/// </summary>
		private static bool hasSDKInited() {
			bool ret = true;

			if (GameObject.Find(SDK_INIT_CHECK_GAME_OBJECT_NAME) == null) {
				ret = false;
				DontDestroyOnLoad(new GameObject(SDK_INIT_CHECK_GAME_OBJECT_NAME));
			}

			return ret;
		}
		#endregion

		#region WebView回调
		public static event System.Action<string> WebClose;

		/// <summary>
		/// The cs-prefixed handlers below are instance methods on the delegate component; each
		/// raises its static event only when it has subscribers.
		/// </summary>
		public void csWebViewClose(string msg) {
			if (WebClose != null) {
				WebClose (msg);
			}
		}
		#endregion

		#region 兑换码回调

		public static event System.Action<string, int, string> RedeemFailed;

		public static event System.Action<string, string, Dictionary<string, object>> RedeemSuccess;

		/// <summary>
		/// Expects "code#errCode#reason". If a field is missing or not a number, the exception is
		/// logged and the event still fires with what was parsed so far, e.g. "abc" gives ("abc",
		/// -1, "").
		/// </summary>
		public void csRedeemCodeFailed(string callbackMsg) {
			if (RedeemFailed != null) {
				string code = "";
				int errCode = -1;
				string reason = "";
				try {
					string[] callbackInfo = callbackMsg.Split('#');
					code = callbackInfo[0];
					errCode = int.Parse(callbackInfo[1]);
					reason = callbackInfo[2];
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
				RedeemFailed(code, errCode, reason);
			}
		}
		
		public void csRedeemCodeSuccess(string callbackMsg) {
			if (RedeemSuccess != null) {
				string code = null;
				string jsonString = null;
				Dictionary<string, object> resultDict = null;
				try {
					// Expects "code#base64", where the Base64 decodes to UTF-8 JSON that must
					// deserialize to a Dictionary<string, object>.
					string[] callbackInfo = callbackMsg.Split('#');
					code = callbackInfo[0];
					
					string base64String = callbackInfo[1];
					
					jsonString = System.Text.Encoding.UTF8.GetString (Convert.FromBase64String (base64String));
					
					resultDict = (Dictionary<string, object>)Json.Deserialize(jsonString);
					            
					Debug.Log ("code:" + code + ",jsonString:" + jsonString);
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
				// Raised even after a parse failure; jsonString and resultDict can then be null.
				RedeemSuccess(code, jsonString, resultDict);
			}
		}

		#endregion

		#region 充值回调

		public static event System.Action<string, string, int, string> PayFailed;

		public static event System.Action<string, string> PaySuccess;

		/// <summary>
		/// Expects "orderID#iapID#errCode#reason". For "o1#gem" the handler logs the index error
		/// and still raises ("o1", "gem", -1, "").
		/// </summary>
		public void csPayFailed(string callbackMsg) {
			if (PayFailed != null) {
				string orderID = null;
				string iapID = null;
				int errCode = -1;
				string reason = "";
				try {
					string[] callbackInfo = callbackMsg.Split('#');
					orderID= callbackInfo[0];
					iapID = callbackInfo[1];
					errCode = int.Parse(callbackInfo[2]);
					reason = callbackInfo[3];
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
				PayFailed(orderID, iapID, errCode, reason);
			}
		}
		
		/// <summary>
		/// Expects "orderID#iapID"; missing fields stay null but the event is still raised.
		/// </summary>
		public void csPaySuccess(string callbackMsg) {
			if (PaySuccess != null) {
				string orderID = null;
				string iapID = null;
				try {
					string[] callbackInfo = callbackMsg.Split('#');
					orderID= callbackInfo[0];
					iapID = callbackInfo[1];
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
				PaySuccess(orderID, iapID);
			}
		}
		#endregion

		#region iap列表相关

		public static event System.Action<List<APIAP>> IAPLoadSuccess;

		public static event System.Action<int, string> IAPLoadFailed;

		/// <summary>
		/// The argument is Base64 of UTF-8 JSON whose "iap_list" array holds objects with id,
		/// channelIAPID, productName and price.
		/// </summary>
		public void csIAPListLoadSuccess(string iapResultMapString) {
			if (IAPLoadSuccess != null) {
				List<APIAP> iapList = new List<APIAP>();
				try {

					string jsonString = System.Text.Encoding.UTF8.GetString (Convert.FromBase64String (iapResultMapString));

					Dictionary<string, object> resultDict = (Dictionary<string, object>)Json.Deserialize(jsonString);
					List<object> tempList = (List<object>)resultDict["iap_list"];
					for (int index = 0; index < tempList.Count; ++index) {
						Dictionary<string, object> iapDict = (Dictionary<string, object>) tempList[index];
						APIAP iap = new APIAP (
							          iapDict ["id"].ToString(),
							          iapDict ["channelIAPID"].ToString(),
							          iapDict ["productName"].ToString(),
							int.Parse(iapDict ["price"].ToString().Trim())
						          );
						iapList.Add (iap);
					}
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
				// Raised even when parsing failed part way; the list then holds only the items
				// built before the error and may be empty.
				IAPLoadSuccess(iapList);
			}
		}
		
		/// <summary>
		/// Expects "errCode#reason"; a missing or non-numeric code leaves errCode at -1.
		/// </summary>
		public void csIAPListLoadFailed(string callbackMsg) {
			if (IAPLoadFailed != null) {
				int errCode = -1;
				string reason = "";
				try {
					string[] callbackInfo = callbackMsg.Split('#');
					errCode = int.Parse(callbackInfo[0]);
					reason = callbackInfo[1];
				} catch (Exception e) {
					Debug.Log(e.ToString());
				}
				IAPLoadFailed(errCode, reason);
			}
		}

		#endregion


		#region 服务器订单二次确认回调
		public static event System.Action<string> CheckOrderFailed;

		public static event System.Action<string> CheckResultOrderNotCompleted;

		public static event System.Action<string> CheckResultOrderCompleted;

		public static event System.Action<string> CheckResultOrderCompletedAndHasAlreadyCheckedBefore;

		public void csOrderCheckFailed(string orderID) {
			if (CheckOrderFailed != null) {
				CheckOrderFailed(orderID);
			}
		}
		public void csOrderNotCompleted(string orderID) {
			if (CheckResultOrderNotCompleted != null) {
				CheckResultOrderNotCompleted(orderID);
			}
		}

		public void csOrderCompleted(string orderID) {
			if (CheckResultOrderCompleted != null) {
				CheckResultOrderCompleted(orderID);
			}
		}

		public void csOrderHasAlreadyCheckedBefore(string orderID) {
			if (CheckResultOrderCompletedAndHasAlreadyCheckedBefore != null) {
				CheckResultOrderCompletedAndHasAlreadyCheckedBefore(orderID);
			}
		}
		#endregion

		#region 开屏回调

		public static event System.Action<string> splashPresentSuccess;

		public static event System.Action<string, string> splashPresentFail;

		public static event System.Action<string> splashADClick;

		public static event System.Action<string> splashADDismiss;

		public void csSplashAdPresentDidSuccess(string slotID) {
			if (splashPresentSuccess != null) {
				splashPresentSuccess(slotID);
			}
		}

		/// <summary>
		/// Expects "slotID#reason". The split and index happen without a try block, so a message
		/// without '#' throws here instead of being logged.
		/// </summary>
		public void csSplashAdPresentDidFail(string slotIDAndReason) {
			string[] slotIDAndReasonArr = slotIDAndReason.Split('#');
			if (splashPresentFail != null) {
				splashPresentFail(slotIDAndReasonArr[0], slotIDAndReasonArr[1]);
			}
		}
		
		public void csSplashAdDidClick(string slotID) {
			if (splashADClick != null) {
				splashADClick(slotID);
			}
		}

		public void csSplashAdDidDismiss(string slotID) {
			if (splashADDismiss != null) {
				splashADDismiss(slotID);
			}
		}

		#endregion

		#region 插屏回调
		public static event System.Action<string> interstitialADLoadSuccess;

		public static event System.Action<string, string> interstitialADLoadFail;

		public static event System.Action<string, string> interstitialShowFail;

		public static event System.Action<string> interstitialADPresent;

		public static event System.Action<string> interstitialADClick;

		public static event System.Action<string> interstitialADDismiss;

		public void csInterstitialAdLoadDidSuccess(string slotID) {
			if (interstitialADLoadSuccess != null) {
				interstitialADLoadSuccess(slotID);
			}
		}
		
		public void csInterstitialAdLoadDidFailForSlot(string slotIDAndReason) {
			// Same "slotID#reason" format and no-try parsing as the splash failure handler.
			string[] slotIDAndReasonArr = slotIDAndReason.Split('#');
			if (interstitialADLoadFail != null) {
				interstitialADLoadFail(slotIDAndReasonArr[0], slotIDAndReasonArr[1]);
			}
		}

		public void csInterstitialAdShowFailed(string slotIDAndReason) {
			string[] slotIDAndReasonArr = slotIDAndReason.Split('#');
			if (interstitialShowFail != null) {
				
				interstitialShowFail(slotIDAndReasonArr[0], slotIDAndReasonArr[1]);
			}
		}

		public void csInterstitialADDismiss(string slotID) {
			if (interstitialADDismiss != null) {
				interstitialADDismiss(slotID);
			}
		}
		
		public void csInterstitialAdDidPresent(string slotID) {
			if (interstitialADPresent != null) {
				interstitialADPresent(slotID);
			}
		}
		
		public void csInterstitialAdDidClick(string slotID) {
			if (interstitialADClick != null) {
				interstitialADClick(slotID);
			}
		}
		#endregion

		#region 视频回调
		public static event System.Action<string> rewardVideoADPresentFail;
		
		public static event System.Action rewardVideoADPresentSuccess;

		public static event System.Action rewardVideoADPresentComplete;

		public static event System.Action rewardVideoADPresentSkip;

		public void csIncentivizedAdPresentDidFailWithError(string reason) {
			if (rewardVideoADPresentFail != null) {
				rewardVideoADPresentFail(reason);
			}
		}
		
		public void csIncentivizedAdPresentDidSuccess() {
			if (rewardVideoADPresentSuccess != null) {
				rewardVideoADPresentSuccess();
			}
		}

		public void csIncentivizedAdPresentDidComplete() {
			if (rewardVideoADPresentComplete != null) {
				rewardVideoADPresentComplete();
			}
		}

		public void csIncentivizedAdPresentDidSkip() {
			if (rewardVideoADPresentSkip != null) {
				rewardVideoADPresentSkip();
			}
		}
		#endregion

		#region Banner广告回调
		public static event System.Action<string> bannerLoadComplete;
		
		public static event System.Action<string, string> bannerLoadFailed;
		
		public static event System.Action<string> bannerPresentScreen;
		
		public static event System.Action<string> bannerPresentScreenDismissed;

		
		public void csBannerAdCompleteLoadingWithAd(string slotID) {
			if (bannerLoadComplete != null) {
				bannerLoadComplete(slotID);
			}
		}
		
		public void csBannerAdFailedLoadingForSlot(string slotIDAndReason) {
			if (bannerLoadFailed != null) {
				// The message is split twice, once per field; it still needs at least one '#'.
				bannerLoadFailed(slotIDAndReason.Split('#')[0], slotIDAndReason.Split('#')[1]);
			}
		}
		
		public void csBannerDidPresentScreen(string slotID) {
			if (bannerPresentScreen != null) {
				bannerPresentScreen(slotID);
			}
		}
		
		public void csBannerDidDismissScreen(string slotID) {
			if (bannerPresentScreenDismissed != null) {
				bannerPresentScreenDismissed(slotID);
			}
		}
		#endregion

		#region sdk初始化结果回调
		public static event System.Action<bool, string> sdkShouldInitCallback;

		/// <summary>
		/// Expects "bool#reason", e.g. "true#ok". bool.Parse runs before the subscriber check, so a
		/// malformed message throws even with no listeners.
		/// </summary>
		public void csSDKInitiateResult(string msg) {
			string[] tempArr = msg.Split('#');
			bool shouldInit = bool.Parse (tempArr[0]);
			if (sdkShouldInitCallback != null) {
				sdkShouldInitCallback(shouldInit, tempArr[1]);
			}
		}
		#endregion

		#region native banner ad
		public static event System.Action<string> nativeADLoadSuccess;
		public static event System.Action<string, string> nativeADLoadFail;

		public static event System.Action<string> nativeADClicked;

		public static event System.Action<string> nativeADShowFailed;

		public static event System.Action<string> nativeADShowSuccess;

		public static event System.Action<string> nativeADRemoved;

		/// <summary>
		/// Slots with a native load in progress; guards loadNativeAD against duplicate requests.
		/// </summary>
		private static LinkedList<string> nativeLoadingList = new LinkedList<string>();

		/// <summary>
		/// Slots whose load succeeded and which have not been shown yet; the only source for
		/// isNativeAvaliable.
		/// </summary>
		private static LinkedList<string> nativeLoadedList = new LinkedList<string>();

		public void csNativeADClicked(string slotID) {
			if (nativeADClicked != null) {
				nativeADClicked(slotID);
			}
		}

		public void csNativeADLoadFailed(string slotIDAndReason) {

			// The slot leaves the loading list even without subscribers, so a later loadNativeAD
			// for it can go ahead.
			nativeLoadingList.Remove(slotIDAndReason.Split('#')[0]);

			if (nativeADLoadFail != null) {
				nativeADLoadFail(slotIDAndReason.Split('#')[0], slotIDAndReason.Split('#')[1]);
			}
		}

		public void csNativeADLoadSuccess(string slotID) {

			nativeLoadingList.Remove(slotID);

			// AddLast does not check for an existing entry, so a slot loaded again before it is
			// shown appears twice.
			nativeLoadedList.AddLast(slotID);

			if (nativeADLoadSuccess != null) {
				nativeADLoadSuccess(slotID);
			}
		}

		public void csNativeADShowFailed(string slotID) {
			if (nativeADShowFailed != null) {
				nativeADShowFailed(slotID);
			}
		}

		public void csNativeADRemoved(string slotID) {
			if (nativeADRemoved != null) {
				nativeADRemoved(slotID);
			}
		}

		public void csNativeADShowSuccess(string slotID) {
			if (nativeADShowSuccess != null) {
				nativeADShowSuccess(slotID);
			}
		}
		#endregion

		/// <summary>
		/// Banner sizes accepted by loadAndPresentBanner; on Android only BANNER_SIZE_320_50 is
		/// allowed.
		/// </summary>
		public enum BANNER_SIZE {
			BANNER_SIZE_320_50,
			BANNER_SIZE_480_60,
			BANNER_SIZE_728_90
		}
	}
}
