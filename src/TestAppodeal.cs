/*
 * Draws an immediate-mode test screen that drives LLAppodealManager as one column of buttons sized
 * as fractions of the screen. Some rows act as buttons; others only display the key, ad
 * availability and version. OnGUI runs several times per frame, so the availability rows query the
 * native side on each pass. SetUserConsent must be pressed before Initialize, since Initialize
 * otherwise quits the app.
 */
using UnityEngine;

public class TestAppodeal : MonoBehaviour {

	/// <summary>
	/// Decides which banner button to draw and flips only on clicks here; it does not read whether
	/// a banner is really showing.
	/// </summary>
	private bool bannerButtonShow = false;

	private void OnGUI ()
	{
		// Row n sits at (0.05 + 0.08n) of the screen height and is 0.06 tall, leaving a 0.02 gap.
		// On a 1920-pixel-high screen, row 3 starts at 0.29 * 1920 = 556.8 and the font is 0.035 *
		// 1920 = 67 after truncation.
		float originXRatio = 0.1f;
		float originYRatio = 0.05f;
		float delta = 0.08f;
		float widthRatio = 0.8f;
		float heightRatio = 0.06f;

		GUI.skin.button.fontSize = (int)(0.035f * Screen.height);

		Rect label1 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 0) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		// Return value ignored, so this button only serves as a label.
		GUI.Button(label1, "KEY = " + LLAppodealSettings.AppKey());

		Rect label2 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 1) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		if(GUI.Button(label2, "SetUserConsent = true "))
		{
			LLAppodealManager.SetUserConsent(true);
		}
		
		Rect label25 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 2) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		if(GUI.Button(label25, "Initialize "))
		{
			LLAppodealManager.Initialize();
		}
		
		Rect label3 = new Rect(originXRatio * Screen.width, (originYRatio + delta *  3) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		GUI.Button(label3, "Interstitial Avalaible == " + (LLAppodealManager.IsInterstitialAvailable ? "TRUE" : "FALSE"));
		
		Rect label4 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 4) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		if(GUI.Button(label4, "Show Interstitial"))
		{
			LLAppodealManager.ShowInterstitial();
		}
		
		Rect label55 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 5) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		GUI.Button(label55, "Video Avalaible == " + (LLAppodealManager.IsNonSkippableVideoAvailable ? "TRUE" : "FALSE"));
		
		Rect label5 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 6) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		if(GUI.Button(label5, "Show Video"))
		{
			LLAppodealManager.ShowNonSkipableVideo();
		}
		
		Rect label6 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 7) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		GUI.Button(label6, "Banner Avalaible == " + (LLAppodealManager.IsBannerAvailable ? "TRUE" : "FALSE"));
		
		Rect label7 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 8) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		GUI.Button(label7, "Version == " + LLAppodealManager.GetVersion());
		
		Rect label8 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 9) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		// Both banner buttons share row 9; the && short-circuits, so only the one matching
		// bannerButtonShow is drawn and can be clicked.
		if(bannerButtonShow && GUI.Button(label8, "Hide Banner"))
		{
			LLAppodealManager.HideBanner();
			bannerButtonShow = false;
		}
		
		Rect label9 = new Rect(originXRatio * Screen.width, (originYRatio + delta * 9) * Screen.height, widthRatio * Screen.width, heightRatio * Screen.height);
		if(!bannerButtonShow && GUI.Button(label9, "Show Banner"))
		{
			LLAppodealManager.ShowBanner();
			bannerButtonShow = true;
		}
	}
}
