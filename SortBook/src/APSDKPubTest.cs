/*
 * Drives the SDK's payment, order check, redeem and product list calls from UI buttons, and writes
 * each result to an on-screen log. Start subscribes one handler per SDK event, and each handler
 * only formats its arguments into a line. pay stores the order ID it sends, so a later checkOrder
 * asks about that same order. If checkOrder runs before any pay, it sends a null ID.
 */
using UnityEngine;
using ElvoTro;
using System.Collections.Generic;
using UnityEngine.UI;

public class APSDKPubTest : MonoBehaviour 
{
	public UnityEngine.UI.Text logText;
	/// <summary>
	/// Set by pay and read by checkOrder, it holds only the latest order, so a second pay replaces
	/// it.
	/// </summary>
	string orderID;
	// Use this for initialization
	void Start () 
	{
		// Results arrive only through these events, not as return values, so a button press and
		// its log line happen at different times.
		APSDK.PayFailed += APPub_PayFailed;
		APSDK.PaySuccess += APPub_PaySuccess;
		APSDK.RedeemFailed += APPub_RedeemFailed;
		APSDK.RedeemSuccess += APPub_RedeemSuccess;
		APSDK.IAPLoadFailed += APPub_IAPLoadFailed;
		APSDK.IAPLoadSuccess += APPub_IAPLoadSuccess;
		APSDK.CheckOrderFailed += APPub_CheckOrderFailed;
		APSDK.CheckResultOrderCompleted += APPub_CheckResultOrderCompleted;
		APSDK.CheckResultOrderNotCompleted += APPub_CheckResultOrderNotCompleted;
		APSDK.CheckResultOrderCompletedAndHasAlreadyCheckedBefore += APPub_CheckResultOrderCompletedAndHasAlreadyCheckedBefore;
	}

	void APPub_CheckResultOrderCompletedAndHasAlreadyCheckedBefore(string obj)
	{
		log("checkOrder: " + obj + ", orderCompletedAndHasAlreadyCheckedBefore");
	}

	void APPub_CheckResultOrderNotCompleted(string obj)
	{
		log("checkOrder: " + obj + ", orderNotCompleted");
	}

	void APPub_CheckResultOrderCompleted(string obj)
	{
		log("checkOrder: " + obj + ", orderCompleted");
	}

	void APPub_CheckOrderFailed(string obj)
	{
		log("checkOrder: " + obj + ", orderCheckFailed");
	}

	/// <summary>
	/// Builds one "key: k, value: v" line per entry. An empty dictionary gives an empty string.
	/// </summary>
	string dictToString(Dictionary<string, object> dict)
	{
		string logmsg = "";
		foreach(string key in dict.Keys)
			logmsg += "key: " + key + ", value: " + dict[key] + '\n';
		return logmsg;
	}

	void log(string msg)
	{
		// Unlike the launch scene's log, the newline comes after the message, and nothing goes to
		// the Unity console.
		logText.text = logText.text + msg + '\n';
	}

	void APPub_IAPLoadFailed(int arg1, string arg2)
	{
		log("loadIAPFailed: errorCode:" + arg1 + ", errorMsg: " + arg2);
	}
	
	void APPub_IAPLoadSuccess(System.Collections.Generic.List<APIAP> obj)
	{
		log("loadIAPSuccess: iapCount: " + obj.Count);
		for(int i = 0; i < obj.Count; i++)
		{
			APIAP iap = obj[i];

			log("iap: id: " + iap.iapID + ", channelIAPID: " + iap.channelIAPID + ", productName: " + iap.productName + ", price: " + iap.price);
		}
	}
	
	void APPub_RedeemSuccess(string arg1, string jsonString, System.Collections.Generic.Dictionary<string, object> arg2)
	{
		log("redeemSuccess, redeemCode: " + arg1 + ", jsonString: " + jsonString + ", parsedDictionary: " + dictToString(arg2));
	}
	
	void APPub_RedeemFailed(string arg1, int arg2, string arg3)
	{
		log("redeemFailed, redeemCode:" + arg1 + ", errorCode: " + arg2 + ", errorMsg: " + arg3);
	}
	
	void APPub_PaySuccess(string obj, string iapID)
	{
		log("paySuccess: iapID: " + iapID + ", orderID: " + obj);
	}
	
	void APPub_PayFailed(string arg1, string iapID, int arg2, string arg3)
	{
		log("payfailed: iapID: " + iapID + ", orderID:" + arg1 + ", errorCode: " + arg2 + ", errorMsg: " + arg3);
	}

	public void pay()
	{
		System.DateTime currentTime = System.DateTime.Now;
		// The ID is the local time as text in the current culture, with one-second precision, so
		// two presses within the same second send the same ID.
		orderID = currentTime.ToLocalTime().ToString();
		APSDK.pay(orderID, "testIAPID");
	}

	public void checkOrder()
	{
		APSDK.checkOrder(orderID);
	}
	
	public void redeemCode()
	{
		APSDK.redeemCode("YOUR_REDEEM_CODE");
	}

	public void pauseGame()
	{
		APSDK.pauseGame();
	}

	public void exitGame()
	{
		APSDK.exitGame();
	}

	public void clearLog()
	{
		logText.text = "";
	}

	public void showChannelID()
	{
		log("channelID:" + APSDK.getChannelID());
	}

	public void loadIAP()
	{
		// Results come back through IAPLoadSuccess or IAPLoadFailed.
		APSDK.loadIAPList(2000);
	}
}
