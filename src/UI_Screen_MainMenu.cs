/*
 * Builds the main menu by placing a scaled background, the logo, and the hero, horde and ground
 * art relative to the screen borders and to each other. It also adds start, close, options and
 * credits buttons, each wired to an interaction handler. Tapping the logo reveals a hidden version
 * label. Start opens the save-slot screen, and on the very first start, tracked by a stored global
 * flag, it shows an interstitial ad that was cached while building the layout. Back asks for
 * confirmation before quitting.
 */
using System;
using UnityEngine;

/// <summary>
/// Manages the main menu gui for the game
/// </summary>
public class UI_Screen_MainMenu : UI_Screen_BaseOTTTDMenuScreen
{	
	/// <summary>
	/// Counts released taps on the logo; showDevMenu increments it on every up phase.
	/// </summary>
	int _devMenuTap=0;
	MGSpriteString _vnum;
	private MGBaseObject _debugScientist;



    /// <summary>
    /// Static so it outlives rebuilds of this screen: the "Loaded" timing event is sent only on the
    /// first arrangement in a run.
    /// </summary>
    static bool tracking_tracked_startTime = false;

    /// <summary>
    /// constructs the default screen arrangement based on known properties of the device
	/// this will generally be constant, but differing layout hints will have an effect here.
    /// </summary>
    /// <returns>void</returns>
    protected override void createScreenArrangement() {

        isOpenOptionsMenu = false;


        // bg    
        MGBaseObject bg = createSpriteNamed("gBG");
        // Uniform scale that makes the background 10% wider than the ratio-adjusted base width,
        // e.g. base 1200 and sprite width 1000 give scale 1.32.
        bg.transform.localScale = Vector3.one*((MGDeviceData.ratioAdjustedBaseWidth()/bg.w)*1.1f);

        // logo    
        MGBaseObject logo = createSpriteNamed("gLogo");
        logo.x = leftBorder + logo.w2 + 100f;
        logo.y = topBorder - logo.h2 - 50f;

        setObjectInteraction(logo, MGUIInteraction.interactionPhase.all, showDevMenu,null, 1.1f);


        // horde    
        MGBaseObject horde = createSpriteNamed("gHorde");
        horde.x = rightBorder - horde.w2 + 2f;
        horde.y = topBorder - horde.h2;

        // hero    
        MGBaseObject hero = createSpriteNamed("gHero");
        hero.x = leftBorder + hero.w2;
        // Aligns the hero's bottom edge with the horde's bottom edge: the horde's bottom plus half
        // the hero's height.
        hero.y = (horde.y - horde.h2) + hero.h2;

      	// groundA    
        MGBaseObject groundA = createSpriteNamed("gGroundA");
        // Butts groundA against the hero's right edge and aligns its bottom with the hero's
        // bottom.
        groundA.x = hero.x + hero.w2 + groundA.w2;
        groundA.y = (hero.y - hero.h2) + groundA.h2;

        // ground stretch     
        MGBaseObject groundStretch = createSpriteNamed("gGroundStretch");
        groundStretch.y = (hero.y - hero.h2) + groundStretch.h2 + 1f;
        // Stretches the strip in x to fill the gap between groundA's right edge and the horde's
        // left edge, e.g. a 600 gap over a 50-wide sprite gives scale 12.
        groundStretch.transform.localScale = new Vector3(((horde.x - horde.w2) - (groundA.x + groundA.w2))/groundStretch.w, 1f, 1f);
        groundStretch.x = groundA.x + groundA.w2 + groundStretch.w2;

        // ground slab     
        MGBaseObject bottomSlab = createSpriteNamed("gBottomSlab");
        bottomSlab.x =0;
        // Makes the slab 1.25 times the screen width and 13 times its height, then places it just
        // under the ground strip with one unit of overlap.
        bottomSlab.transform.localScale = new Vector3(((rightBorder-leftBorder)/bottomSlab.w)*1.25f, 13f, 1f);
        bottomSlab.y = (groundStretch.y - groundStretch.h2) - bottomSlab.h2 + 1f;



        // vnum
        _vnum = createCustomObject<MGSpriteString>("vnum");
        _vnum.alignment = MGSpriteString.stringAlignment.center;
        _vnum.x = logo.x;
        _vnum.y = (topBorder - 20f);
        _vnum.z = -5f;


        string platString = string.Empty;

        // The platform prefix is fixed here rather than detected.
        platString = "Android ";        

        _vnum.setString(platString + "v " + GE_GameData.game_version.ToString(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue);
        // Stays hidden until showDevMenu reveals it on a logo tap.
        _vnum.visible = false;


        // start button    
        MGBaseObject navBtn = createLabeledRectangularBtn("START GAME", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, false,1.4f,1.4f, "font_OTTTD_heading");
        navBtn.y = bottomBorder + navBtn.h2 + 100f;
        setObjectInteraction(navBtn, MGUIInteraction.interactionPhase.all, startGame, OTTTDAssets.sfx.sfx_uiPositive, 1.5f);


        // close btn  
        MGBaseObject closeBtn = createSpriteNamed("gBtnClose");
        closeBtn.x = leftBorder + closeBtn.w2 +_paddingSide;
        closeBtn.y = topBorder - closeBtn.h2 - _paddingVertical;
        setObjectInteraction(closeBtn, MGUIInteraction.interactionPhase.all, goBack, OTTTDAssets.sfx.sfx_uiNegative, 1.25f);
		
		MGBaseObject optionsBtn = createSpriteNamed("gBtnOptions");
        optionsBtn.x  = leftBorder + optionsBtn.w2 + 15f;
        optionsBtn.y = bottomBorder + optionsBtn.h2 + 15f;
        setObjectInteraction(optionsBtn, MGUIInteraction.interactionPhase.all, optionsMenu, OTTTDAssets.sfx.sfx_uiPositive,2.0f);


        MGBaseObject creditsBtn = createSpriteNamed("gBtnCredits");
        creditsBtn.x = rightBorder - creditsBtn.w2 - 15f;
        creditsBtn.y = bottomBorder + creditsBtn.h2 + 15f;
        setObjectInteraction(creditsBtn, MGUIInteraction.interactionPhase.all, creditsMenu, OTTTDAssets.sfx.sfx_uiPositive, 2.0f);




        // Only the start button gets the true flag in TemplateButton; credits and options get
        // false.
        navBtn.gameObject.AddComponent<UI_Transition_Item>().SetFadeMove();
        UI_Transition_Item.TemplateButton(navBtn.gameObject, true, 0.6f);
        

        creditsBtn.gameObject.AddComponent<UI_Transition_Item>().SetFadeMove();

        optionsBtn.gameObject.AddComponent<UI_Transition_Item>().SetFadeMove();
        UI_Transition_Item.TemplateButton(creditsBtn.gameObject, false, 0.6f);
        UI_Transition_Item.TemplateButton(optionsBtn.gameObject, false, 0.6f);



        // trigger UI timing tracking
        if (tracking_tracked_startTime == false) {         
            // The flag is set before the event is sent, so later rebuilds skip this block.
            tracking_tracked_startTime = true;
            CALVAVEX_Tracking.Timing(                                
                 "Game_Timing"                                
                ,"Loaded"                       
                ,Mathf.RoundToInt(Time.realtimeSinceStartup * 1000)
                );
        }

        // The ad is cached only while the first start has not happened, so startGame has one ready
        // to show.
        if(MGLocalStorage.getGlobalFloat("gameStartedFirstTime", 0f) == 0f){

            CALVAVEX_Ads.CacheInterstitial("game_launch");
        }       
    }
	
	
    private void showDevMenu(MGUIInteraction uiInteraction) {        
         // Down phases are handled with empty bodies in these handlers; only up phases act.
         if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down) {

        }

        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) {
           	_vnum.visible = true;
			
			_devMenuTap++;
			
			if(_devMenuTap > 10){
			}
        }
    }
	
	
    private void startGame(MGUIInteraction uiInteraction) {
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down) {
           
        }
        
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) {
            UI_MenuSystem.instance.openUIScreen("saveSlot");

            // The first-start flag is stored before the premium check, so the launch ad is
            // attempted at most once, and a premium player still uses up the first start without
            // seeing it.
            if(MGLocalStorage.getGlobalFloat("gameStartedFirstTime", 0f) == 0f){
                    
                    MGLocalStorage.setGlobalFloat("gameStartedFirstTime", 1f);

                    if(MGLocalStorage.getGlobalFloat("premiumUnlock", 0f) == 0f){
                        CALVAVEX_Ads.ShowInterstitial("game_launch");
                    }
            }
        }
    }
    /// <summary>
    /// Asks the purchase service to restore earlier purchases on release.
    /// </summary>
    private void RestorePurchases(MGUIInteraction uiInteraction) {
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) {
            CALVAVEX_Iap.RestorePurchases();
        }
    }
    private void creditsMenu(MGUIInteraction uiInteraction) {
    
        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) {
            UI_MenuSystem.instance.openUIScreen("credits");
        }
    }
	/// <summary>
	/// Opens the team screen on release; down and outside-release phases do nothing.
	/// </summary>
	private void manageTeam(MGUIInteraction uiInteraction) {
         if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down) {

        }

        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside) {

        }

        if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up) {
            UI_MenuSystem.instance.openUIScreen("manageTeam");
        }
    }



    public override void Update() {
        base.Update();
    }

    public override void goBackHandler() {
		
        // confirmQuit runs as the popup's callback when the player confirms.
        createConfirmationPopup("QUIT GAME", "Really quit playing OTTTD?", confirmQuit);
    }
	
    /// <summary>
    /// The int argument is ignored; any confirmation value quits.
    /// </summary>
    private void confirmQuit(int val = -1) {

        
                 
         // Quits the application; in the Unity editor this call has no effect.
         Application.Quit();
    }
}
