/*
 * Starts the SDK when the scene starts and appends log lines to an on-screen text, with button
 * handlers that load the ad or publishing test scene or open a web page.
 */
using UnityEngine;
using ElvoTro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class APSDKLaunch : MonoBehaviour
{
	//Enter your appID and channelID here
	private string appID = "YOUR_APP_ID";
	private string channelID = "test_ad";

	public UnityEngine.UI.Text logText;
	
	
	// Use this for initialization
	void Start()
	{
		doInit();
	}
	
	void doInit()
	{
		// The SDK gets one key made of appID, a dash and channelID, here YOUR_APP_ID-test_ad.
		APSDK.init(appID + "-" + channelID);
		log("APSDK init using appID: " + appID + ", channelID: " + channelID);
	}

	void Update()
	{
	}

	public void gotoADTestScene()
	{
		SceneManager.LoadScene("APSDK_ADTestScene");
	}
	
	public void gotoPubTestScene()
	{
		SceneManager.LoadScene("APSDK_PubTestScene");
	}

	void log(string logMsg)
	{
		Debug.Log(logMsg);
		logText.text = logText.text + '\n' + logMsg;
	}

	public void startWebView()
	{
		APSDK.startWebViewActivity("https://www.baidu.com", "测试页面");
	}


}
