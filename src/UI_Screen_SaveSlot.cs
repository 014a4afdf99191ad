/*
 * Save-slot selection screen with three frames, one per slot, each summarising that slot's coins,
 * gems, level wins and team size, or marked EMPTY. Building the screen switches MGLocalStorage to
 * each slot in turn to read it, so afterwards the selected slot is whichever was read last;
 * proceed therefore selects its slot again before loading. Tapping a slot's frame loads or starts
 * that game and moves on to level select or the story intro. The trash button records the slot and
 * asks for confirmation before confirmDelete wipes it and rebuilds the screen. deleteSlot both
 * deletes the stored slot and resets the in-memory game data to starting values.
 */
using UnityEngine;
using System;

public class UI_Screen_SaveSlot : UI_Screen_BaseOTTTDMenuScreen 
{
	/// <summary>
	/// Slot chosen for deletion; set by deleteSlotConfirm, or by deleteSlot when given a slot
	/// number, and read by confirmDelete and deleteSlot.
	/// </summary>
	private int _pendingSlotForDelete;
	
	
	protected override void createScreenArrangement()
	{
		GE_GameData.lastLevelLost = false;
		createBaseElementsWithScreenTitle("SELECT GAME");
		
		// Unless the global "alwaysKeepData" flag is exactly 1, saves written by a game version
		// older than GE_GameData.minimumDataVersion are wiped from all three slots before they are
		// read.
		if(MGLocalStorage.getGlobalFloat("alwaysKeepData", 0) != 1)
		{
			if(MGLocalStorage.getGlobalFloat("gameVersion", 0) < GE_GameData.minimumDataVersion)
			{
				deleteSlot(0);
				deleteSlot(1);
				deleteSlot(2);
			}
		}
		
		// Written after the check above, so the comparison sees the version stored on the previous
		// run; writing it first would make every stored version look current.
		MGLocalStorage.setGlobalFloat("gameVersion", GE_GameData.game_version);
		
		// FRAMES
		UIO_VariableWidthObject[] frames = new UIO_VariableWidthObject[3];
		// Each frame takes about a third of the width less padding, e.g. width 1024 and
		// _paddingSide 20 give 340.99 - 26.66 ≈ 314.3. The three frames sit flush left, centred
		// and flush right, each with _paddingSide margins.
		float frameW = (MGDeviceData.ratioAdjustedBaseWidth()*0.333f) - (_paddingSide*(1.333f));
		
		frames[0] = createCustomObject<UIO_VariableWidthObject>("frameA");
		frames[0].initObject("gHeroViewFrameLeft","gHeroViewFrameMid","","SLOT: A",frameW,OTTTDAssets.gcol_btnBlue,0,0,"");
		frames[0].lx = -MGDeviceData.ratioAdjustedHalfWidth() + frames[0].w/2 + _paddingSide;
		frames[0].ly = bottomBorder + frames[0].h2 + _paddingVertical;
		
		frames[1] = createCustomObject<UIO_VariableWidthObject>("frameB");
		frames[1].initObject("gHeroViewFrameLeft","gHeroViewFrameMid","","SLOT: B",frameW,OTTTDAssets.gcol_btnBlue,0,0,"");
		frames[1].lx = 0;
		frames[1].ly = bottomBorder + frames[1].h2 + _paddingVertical;
		
		frames[2] = createCustomObject<UIO_VariableWidthObject>("frameC");
		frames[2].initObject("gHeroViewFrameLeft","gHeroViewFrameMid","","SLOT: C",frameW,OTTTDAssets.gcol_btnBlue,0,0,"");
		frames[2].lx = MGDeviceData.ratioAdjustedHalfWidth() - frames[2].w/2 -_paddingSide;
		frames[2].ly = bottomBorder + frames[2].h2 + _paddingVertical;
		
		string label = string.Empty;
		Color btnColor = OTTTDAssets.gcol_btnBlue;
		
		MGBaseObject[] btns = new MGBaseObject[3];
		int rowHeight = 33;
		// Three points per level; numWins below sums getLevelRecord over all levels to compare
		// against this total.
		int totalLevels = GE_GameData.getGameLevels().Count*3;
		
		for(int i = 0; i < 3; i++)
		{
			ResetZStack();
			
			// Then update the objects on the frame
			MGLocalStorage.setSaveSlot(i);
			// The team must be loaded for the selected slot before getHeroTeam().Count is read for
			// the team row.
			GE_GameData.dataLoad_heroTeam();
			
			if(MGLocalStorage.getInt("hasData",0) == 1)
			{
				// Rows stack downward. Each starts at the previous row's ly minus its h2, and
				// createInfoRow subtracts the new row's h2 again, so rows of equal height touch
				// edge to edge.
				UIO_VariableWidthObject goldRow = createInfoRow(frames[i], -frames[i].w2, frames[i].objTitle.ly - rowHeight, "gCoinGoldIcon", MGLocalStorage.getInt("heroCoins",0).ToString("#,##0"));
				UIO_VariableWidthObject gemRow = createInfoRow(frames[i], -frames[i].w2, goldRow.ly - goldRow.h2, "gGemIcon", MGLocalStorage.getInt("gems",0).ToString("#,##0"));
				
				int numWins = 0;
				foreach(GE_LevelInfo levelInfo in GE_GameData.getGameLevels())
				{
					numWins += GE_GameData.getLevelRecord(levelInfo.prefabName);
				}
				
				UIO_VariableWidthObject levelRow = createInfoRow(frames[i], -frames[i].w2, gemRow.ly - gemRow.h2, "gRatingStar_f0002", string.Format("{0} / {1}", numWins, totalLevels));
				// Shows the team count over a fixed 7 with a leading zero, e.g. 3 members give "3
				// / 07".
				UIO_VariableWidthObject teamRow = createInfoRow(frames[i], -frames[i].w2, levelRow.ly - levelRow.h2, "gManIcon", string.Format("{0} / 0{1}", GE_GameData.getHeroTeam().Count, 7));
					
				goldRow.lz = levelRow.lz = gemRow.lz = teamRow.lz = -10;
				
				// 65 is 'A', so slots 0–2 read GAME A, GAME B and GAME C.
				label = "GAME " + ((char)(65 + i));
				btnColor = OTTTDAssets.gcol_btnOrange;
				
				// delete
				MGBaseObject delBtn = createSpriteNamed("gBtnTrashcan");
				delBtn.transform.parent = frames[i].transform;
				delBtn.lx = frames[i].w2 - delBtn.w2 - 10;
				delBtn.y = frames[i].objTitle.y;
				// The trailing i is the slot number that deleteSlotConfirm reads back as intVal.
				setObjectInteraction(delBtn, MGUIInteraction.interactionPhase.all, deleteSlotConfirm, OTTTDAssets.sfx.sfx_quit, 3, String.Empty, i);
				
				// animations	
				UI_Transition_Item.TemplatePanel(new GameObject[] { goldRow.gameObject, gemRow.gameObject, levelRow.gameObject, teamRow.gameObject });
				UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.rt, new GameObject[] { delBtn.gameObject });
			}
			else
			{
				label = "EMPTY";
				btnColor = OTTTDAssets.gcol_btnBlue;
			}
			
			btns[i] = createFittedLabeledRectangularBtn(label, btnColor, OTTTDAssets.gcol_btnTextLabelDarkBlue, frames[i], false, 20, 1.5f, "font_OTTTD_heading");
			btns[i].lx = 0;
			btns[i].y = frames[i].y - frames[i].h2 + btns[i].h2 + 10;
			btns[i].lz = -10;
			
			// The tap area runs from the frame's bottom edge up to three title-field heights below
			// its top: height h - 3f, centred 1.5f below the frame centre. The title band and
			// trash button stay outside it.
			Rect rect = new Rect();
			rect.width = frames[i].w;
			rect.height = frames[i].h - (frames[i].objTitle.fieldHeight*3);
			rect.center = new Vector2(frames[i].x, frames[i].y - (frames[i].objTitle.fieldHeight*1.5f));
			
			setObjectInteraction(btns[i], MGUIInteraction.interactionPhase.all, proceed, rect, OTTTDAssets.sfx.sfx_uiPositive, String.Empty, i);
			
			MGBaseObject btnDeco = createSpriteNamed("gDividerCrossLineThick");
			btnDeco.transform.parent = frames[i].transform;
			btnDeco.lx = 0;
			btnDeco.ly = btns[i].ly + btns[i].h2 + 10;
			
			btnDeco.transform.localScale = new Vector3(frames[i].w/btnDeco.w,1,1);
			
			MGMeshUtil.setMeshColorOnGameObject(btnDeco.gameObject, OTTTDAssets.gcol_btnBlue, false);
			
			// Animation
			UI_Transition_Item.TemplateButton(btns[i].gameObject, (MGLocalStorage.getInt("hasData",0) == 1), 0.6f);
		}
		
		// animations
		UI_Transition_Item.TemplatePanel(new GameObject[] { frames[0].gameObject, frames[1].gameObject, frames[2].gameObject });
		UI_Transition_Item.TemplatePanelContent(UI_Transition_Item.eDir.lt, new GameObject[] { frames[0].objTitle.transform.gameObject, frames[1].objTitle.transform.gameObject, frames[2].objTitle.transform.gameObject });
	}
	
	/// <summary>
	/// While a confirmation popup is open, Back is passed to closeConfirmation as an up-phase
	/// interaction with intVal 1; otherwise it returns to the main menu.
	/// </summary>
	public override void goBackHandler()
	{
		if(_confirmationBox != null)
		{
			MGUIInteraction uiInteraction = new MGUIInteraction();
			uiInteraction.intVal = 1;
			uiInteraction.currentPhase = MGUIInteraction.interactionPhase.up;
			closeConfirmation(uiInteraction);
		}
		else
		{
			UI_MenuSystem.instance.openUIScreen("mainMenu");
		}
	}
	
	/// <summary>
	/// Acts only on the up phase; intVal is the slot index and must be 0–2, since it also indexes
	/// the tracking labels.
	/// </summary>
	private void proceed(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// Clears in-memory data before switching slots, so data loaded while building the
			// screen does not mix with the chosen slot.
			GE_GameData.clearListsAndDictionaries();
			MGLocalStorage.setSaveSlot(uiInteraction.intVal);
			
			// Loads the chosen slot's core values. A fresh slot (hasData not 1) is then marked as
			// used and given 10 gems, while an existing one also loads its team, weapons and
			// armour.
			GE_GameData.loadCoreValuesOnCurrentSlot();
			
			// Check if starting a fresh game
			if(MGLocalStorage.getInt("hasData",0) != 1)
			{
				MGLocalStorage.setInt("hasData",1);
				GE_GameData.setGems(10);
			}
			else
			{
				GE_GameData.dataLoad_heroTeam();
				GE_GameData.dataLoad_wpnInventory();
				GE_GameData.dataLoad_armourInventory();
			}
			
			// Level select opens only when the intro was seen and the team is not empty; otherwise
			// the intro plays as a first run and hasplayedIntro is set.
			if(MGLocalStorage.getInt("hasplayedIntro",0) == 1 && GE_GameData.getHeroTeam().Count > 0)
				UI_MenuSystem.instance.openUIScreen("levelSelect");
			else
			{
				MGLocalStorage.setInt("hasplayedIntro",1);
				UI_Screen_StoryIntro.isReplay = false;
				UI_MenuSystem.instance.openUIScreen("storyIntro");
			}

			string[] btnLabels = new string[] { "Game A", "Game B", "Game C" };
			
			CALVAVEX_Tracking.Event("UI","Select",btnLabels[uiInteraction.intVal],-1);
		}
	}
	
	/// <summary>
	/// Only records the slot and opens the popup; nothing is deleted until confirmDelete runs as
	/// the popup's callback.
	/// </summary>
	private void deleteSlotConfirm(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_pendingSlotForDelete = uiInteraction.intVal;
			
			// Show confirmation
			createConfirmationPopup("CONFIRM DELETE", "ALL COINS AND GEMS WILL BE LOST (INCLUDING ALL PURCHASES)", confirmDelete);
		}
	}
	
	/// <summary>
	/// Deletes the slot held in _pendingSlotForDelete, then closes and reopens the screen so it is
	/// rebuilt with the wiped slot shown as EMPTY.
	/// </summary>
	public void confirmDelete(int val = -1)
	{
		deleteSlot(_pendingSlotForDelete);
		
		// Tracked only for slots 0–2, the range the label array covers.
		if(_pendingSlotForDelete != -1 && _pendingSlotForDelete < 3)
		{
			string[] btnLabels = new string[] { "Game A", "Game B", "Game C" };
			CALVAVEX_Tracking.Event("UI","Delete",btnLabels[_pendingSlotForDelete],-1);
		}

		closeScreen();
		openScreen();
	}
	
	/// <summary>
	/// With the default -1, deletes the slot in _pendingSlotForDelete; a slot number of 0 or above
	/// replaces it first. After the storage is deleted, the setters reset game values to starting
	/// levels and hasData 0 makes the slot read as EMPTY. The deleted slot stays selected
	/// afterwards.
	/// </summary>
	public void deleteSlot(int val = -1)
	{
		GE_GameData.clearListsAndDictionaries();
		
		if(val>-1)
			_pendingSlotForDelete = val;
		
		Debug.Log("_pendingSlotForDelete: "+_pendingSlotForDelete);
		
		MGLocalStorage.setSaveSlot(_pendingSlotForDelete);
		MGLocalStorage.deleteCurrentSlot();
		
		GE_GameData.setTechLevel(0,true);
		GE_GameData.setHeroSlotsUnlocked(1,true);
		GE_GameData.setHeroCoins(0);
		GE_GameData.setGems(0);
		
		GE_Main.instance.setLevelNum(1);
		
		GE_GameData.setActiveHeroSlot1(-1);
		GE_GameData.setActiveHeroSlot2(-1);
		GE_GameData.setActiveHeroSlot3(-1);
		
		GE_GameData.wipeHeroTeam();
		GE_GameData.wipeWpnInventory();
		GE_GameData.wipeArmourInventory();
		
		GE_GameData.resetWeaponsNotified();
		GE_GameData.resetSkillsNotified();
		GE_GameData.resetFreeRevivesUsed();
		
		MGLocalStorage.setInt("hasData",0);
		
		// Debug feature
		MGLocalStorage.setInt("unlockOverride", 0);
		
		// reset level records
		foreach(GE_LevelInfo levelInfo in GE_GameData.getGameLevels())
		{
			// Every level record goes back to 0, so this slot's win count shows 0.
			GE_GameData.setLevelRecord(levelInfo.prefabName, 0, true);
		}
	}
	
	/// <summary>
	/// Deletes all three slots, then PlayerPrefs.DeleteAll removes every PlayerPrefs key before the
	/// screen is rebuilt.
	/// </summary>
	private void clearAll(MGUIInteraction uiInteraction)
	{
		GE_GameData.clearListsAndDictionaries();
		
		MGLocalStorage.setSaveSlot(0);
		MGLocalStorage.deleteCurrentSlot();
		
		MGLocalStorage.setSaveSlot(1);
		MGLocalStorage.deleteCurrentSlot();
		
		MGLocalStorage.setSaveSlot(2);
		MGLocalStorage.deleteCurrentSlot();
		
		PlayerPrefs.DeleteAll();
		
		closeScreen();
		openScreen();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// baseLY is the row's top edge, since the frame's centre is placed h2 below it; a non-zero
	/// inWidthOverride replaces the parent's width.
	/// </summary>
	public UIO_VariableWidthObject createInfoRow(MGBaseObject parentObj, float baseLX, float baseLY, string icon, string itemVal, float inWidthOverride = 0)
	{
		float useWidth = parentObj.w;
		
		if(inWidthOverride != 0)
			useWidth = inWidthOverride;
		
		// 1) FRAME
		UIO_VariableWidthObject infoFrame = createCustomObject<UIO_VariableWidthObject>("statItemRow");
		infoFrame.transform.parent = parentObj.transform;
		infoFrame.initObject("gSaveFileInfoLeft","gSaveFileInfoMid","","",useWidth,OTTTDAssets.gcol_btnBlue,20,0,"");
		infoFrame.lx = 0;
		// Shifts only the frame's title by baseLX; callers pass -w2 to move it toward the left
		// edge.
		infoFrame.objTitle.lx += baseLX;
		infoFrame.ly = baseLY - infoFrame.h2;
	
		// 2) STAT TEXT
		MGSpriteString label = createCustomObject<MGSpriteString>("objTitle");
		label.transform.parent = infoFrame.transform;
		label.alignment = MGSpriteString.stringAlignment.left;
		label.setString(itemVal, "font_OTTTD_heading", Color.white,true);
		// Right-aligns the value by hand so the text ends 10 units inside the row's right edge,
		// e.g. width 300 and a 60-wide string give lx 150 - 60 - 10 = 80.
		label.lx = useWidth/2 - label.stringWidth - 10; 
		label.ly = infoFrame.objTitle.ly;
	
		// 3) ICON
		if(icon != string.Empty)
		{
			// Placed 30 units right of the frame's left edge; an empty icon string skips it.
			MGBaseObject iconImg = createSpriteNamed(icon);
			
			iconImg.transform.parent = infoFrame.transform;
			iconImg.x = infoFrame.x - infoFrame.w2 + 30;
			iconImg.ly = infoFrame.objTitle.ly;
		}
		
		return infoFrame;
	}	
}
