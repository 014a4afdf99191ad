/*
 * A loading screen that runs the main data-loading coroutine and draws a progress bar from the
 * percentage it last yielded. Once progress reaches 1, it waits half a second, then opens the main
 * menu and runs the local notification check.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UI_ screen pre-game loading screen. 
/// </summary>
public class UI_Screen_PreGameLoading : UI_Screen_BaseOTTTDMenuScreen
{
	private	IEnumerator GEmainLoading;
	private float loadingProgress = 0;
	
	private MGBaseObject loadingBar;
	private MGBaseObject loadingBarCover;
	private Vector3 loadingScale = Vector3.one;
	private float barW;
	/// <summary>
	/// Seconds to hold the full bar before leaving the screen.
	/// </summary>
	private float loadingFinishedDelay = 0.5f;
	
	protected override void createScreenArrangement()
	{
		GEmainLoading = GE_Main.instance.LoadData();
		StartCoroutine(GEmainLoading);
		
		MGBaseObject title = createSpriteNamed( "gLoadingLogo");
		title.LPZ(); title.lz = -1;
		title.ly = 25;
		title.transform.localScale = Vector3.one*1.75f;
		
		loadingBar = createSpriteNamed( "gRectangularBtnA");
		MGMeshUtil.setMeshColorOnGameObject(loadingBar.gameObject, OTTTDAssets.gcol_btnBlue, false);
		loadingBar.LPZ();
		barW = loadingBar.w;
		loadingBar.lz = -100;
		loadingBar.y = bottomBorder + loadingBar.h2 + 25;
		loadingScale.x = 0;
		loadingScale.y = 0.5f;
		loadingBar.transform.localScale = loadingScale;
	} 

	public override void Update()
	{		
		base.Update();
		
		if(loadingProgress>=1)
		{
			loadingFinishedDelay -= MGTime.deltaTime;
			if(loadingFinishedDelay<0)
			{
				UI_MenuSystem.instance.openUIScreen("mainMenu");
				CALVAVEX_LocalNotifications.Check();
			} else return;
		}
		
		// Current is read as an integer percentage. Example: 40, with a screen width of 1000 and a
		// bar width of 200, gives progress 0.4 and an x-scale of 0.4*950/200 = 1.9, so a full bar
		// spans the width less 50.
		loadingProgress = (int)GEmainLoading.Current * 0.01f;
		loadingScale.x = loadingProgress *(width-50)/barW;
		loadingBar.transform.localScale = loadingScale;
		// Re-anchors the bar after each rescale so its left edge stays 25 units from the left
		// border.
		loadingBar.x = leftBorder + loadingBar.w2 + 25;
	}
}
