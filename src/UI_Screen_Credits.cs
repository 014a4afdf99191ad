using UnityEngine;

/// <summary>
/// Credits screen: the title and back button of the menu screens over the credits sheet from the
/// ui_credits atlas. Opening it earns the watched-credits achievement; back returns to the main
/// menu.
/// </summary>
public class UI_Screen_Credits : UI_Screen_BaseOTTTDMenuScreen
{
	protected override void createScreenArrangement()
	{
		createBaseElementsWithScreenTitle("CREDITS");
		
		MGBaseObject credits = createSpriteNamed("gCredits");
		// Centred in the space below the title bar.
		credits.y = (_btnBack.borderBottom + bottomBorder) * 0.5f;
		
		UI_Transition_Item.TemplatePanel(credits.gameObject);
		UI_Transition_Item.Trigger(gameObject, UI_Transition_Item.eTriggerType.intro);
		
		AchievementManager.AchievementWatchedCredits();
	}
	
	public override void goBackHandler()
	{
		UI_MenuSystem.instance.openUIScreen("mainMenu");
	}
}
