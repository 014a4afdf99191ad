/*
 * Shows four tip images one after another, advanced by a next button, then starts gameplay. The
 * first tip is shown on creation, and _tipIndex points at the next one to swap in.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Screen_TipsPreroll : MGUIScreenBase 
{
	private int _tipIndex;
	private MGBaseObject _currentTip;
	private List<string> _tipSprites;
	
	protected override void createScreenArrangement()
	{
		_tipIndex = 0;
		
		_tipSprites = new List<string>();
		_tipSprites.Add("hqTip_01");
		_tipSprites.Add("hqTip_02");
		_tipSprites.Add("hqTip_03");
		_tipSprites.Add("hqTip_04");
		
		_currentTip = createSpriteNamed("hqTip_01");
		_currentTip.x = 0;
		_currentTip.y = 0;
		_currentTip.transform.localScale = Vector3.one * MGDeviceData.uiScale;
		
		// Set to 1 because tip 0 is already on screen.
		_tipIndex = 1;
		
		MGBaseObject btnNext = createSpriteNamed("gBtnNext");
		// Scaled by uiScale twice, once through the tip's scale, and by 1.25, then placed in the
		// tip's bottom-left corner with a scaled 10-unit margin.
		btnNext.transform.localScale = _currentTip.transform.localScale * MGDeviceData.uiScale * 1.25f;
		btnNext.x = _currentTip.x - (_currentTip.w/2) + (btnNext.w/2) + (10*btnNext.transform.localScale.x);
		btnNext.y = _currentTip.y - (_currentTip.h/2) + (btnNext.h/2) + (10*btnNext.transform.localScale.y);
		setObjectInteraction(btnNext, MGUIInteraction.interactionPhase.all, nextTip);
	}
	
	private void nextTip(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			// Frame 1 shows the pressed state while held; frame 0 restores it on release, inside
			// or outside.
			uiInteraction.parentObj.setCurrentFrame(1);
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
			uiInteraction.parentObj.setCurrentFrame(0);
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			uiInteraction.parentObj.setCurrentFrame(0);
			
			// Three taps show tips 2–4. On the fourth, with _tipIndex at 4, the gameplay screen is
			// reset and opened and spawnHerocorp(false) is called.
			if(_tipIndex <= _tipSprites.Count-1)
			{
				if(_currentTip != null)
				{
					_currentTip.swapSpriteData(MGAtlasLoader.getSpriteNamed(_tipSprites[_tipIndex]));
					_currentTip.x = 0;
					_currentTip.y = 0;
				}
				
				_tipIndex++;
			}
			else
			{
				UI_Screen_Gameplay.instance.resetScreen();
				UI_MenuSystem.instance.openUIScreen("gameplay");
				
				GE_GameMap.instance.spawnHerocorp(false);
			}
		}
	}
	
	public override void Update()
	{
	}
}
