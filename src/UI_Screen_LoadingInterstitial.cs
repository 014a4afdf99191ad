using UnityEngine;

/// <summary>
/// Simple screen that shows the pending level display for a short time, then continues to the requested screen or mission.
/// </summary>
public class UI_Screen_LoadingInterstitial : UI_Screen_BaseOTTTDMenuScreen
{
    private static UI_Screen_LoadingInterstitial _instance;

    private float _pendingTimer = 0f;
    private string _pendingContinuation = string.Empty;
    

    /// <summary>
    /// Sole constructor
    /// </summary>
    public UI_Screen_LoadingInterstitial() : base(){
    }

    #region inits

    /**
     * @brief initializes the menu screen
     * @param inParentSystem the menu system
     */
    override public void init(MGCoreSystem inParentSystem) {

        base.init(inParentSystem);
        _instance = this;
    }

    public static UI_Screen_LoadingInterstitial instance{
        get{
            return _instance;
        }
    }

#endregion

    /// <summary>
    /// constructs the default screen arrangement based on known properties of the device
	/// this will generally be constant, but differing layout hints will have an effect here.
    /// </summary>
    /// <returns>void</returns>
    protected override void createScreenArrangement() {	
		                         
        destructObjects();

        UI_MenuSystem.instance.DestructBG();

        UIO_PendingLevelDisplay pendingDisplay = createCustomObject<UIO_PendingLevelDisplay>("PendingDisplay");
        pendingDisplay.LPZ();
        pendingDisplay.initDisplay();

        // The continuation is read when the screen is arranged, so the target screen or mission
        // must be set before this screen opens.
        _pendingContinuation = readCustomInputVal();
        _pendingTimer = 0f;

        UI_MenuSystem.instance.Loading = true;
    }

    #region engine

    public override void Update(){
        base.Update();

        _pendingTimer += MGTime.deltaTimeUI;

        // Fires on the first frame past 4 seconds of UI time; with an empty continuation it still
        // calls openUIScreen with an empty name.
        if(_pendingTimer > 4f){
            // Resetting here means a screen that stays open repeats the continuation every 4
            // seconds.
            _pendingTimer = 0f;

            // "game_normal" is the only value treated as a mission start; any other value is
            // passed on as a screen name.
            if(_pendingContinuation == "game_normal"){

                GE_Main.instance.startMissionOnSelectedLevel("normal");

            }else{

                UI_MenuSystem.instance.openUIScreen(_pendingContinuation);
            }

            _pendingContinuation = string.Empty;
        }
    }

    #endregion 
}
