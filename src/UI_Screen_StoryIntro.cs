/*
 * Plays the story intro as a timed sequence, then opens the next screen. Each frame while the
 * screen is open, Update adds MGTime.deltaTime to a clock, maps the clock to one of five stage
 * times and calls setContentForStage, which ignores a repeat of the current stage. Reaching the
 * last stage opens level select when isReplay is set and the new team member screen otherwise,
 * switches to menu music and stops the clock.
 */
using UnityEngine;

public class UI_Screen_StoryIntro : UI_Screen_BaseOTTTDMenuScreen 
{
	MGSpriteString _mainCopy;
	MGBaseObject _btnSkip;
	
	private bool _runningSequence = true;
	private float _introSeq = 0; // time spent on intro
	
	private float _stage1;
	private float _stage2;
	private float _stage3;
	private float _stage4;
	private float _stage5;
	
	private float _currentStage = -1;
	
	/// <summary>
	/// Set by the caller before this screen opens; the save-slot screen sets it false for a first
	/// run.
	/// </summary>
	public static bool isReplay = false;
	
	protected override void createScreenArrangement()
	{
		_introSeq = 0;
		_runningSequence = true;
		_currentStage = -1;
		
		// Timeline
		float accumTime = 0;
		// Stage times are cumulative, 5, 9 and 13 seconds, then fixed at 23.5 and 23.6.
		_stage1 = accumTime += 5;
		_stage2 = accumTime += 4;
		_stage3 = accumTime += 4;
		_stage4 = 23.5f;
		_stage5 = _stage4 + 0.1f;
		
		_mainCopy = createCustomObject<MGSpriteString>("mainCopy");
		_mainCopy.lx = leftBorder + 100;
		_mainCopy.lineWidth = MGDeviceData.ratioAdjustedBaseWidth() - (100*2);
		
		MGBaseObject BG = createCustomObject<MGBaseObject>("BG");
		BG.transform.parent = transform;
		BG.LPZ();
		BG.z = -1;
		
		Rect tapArea = new Rect();
		tapArea.width = width;
		tapArea.height = height;
		tapArea.center = BG.transform.position;
		
		// Any tap on the full-screen background reveals the skip button, which starts hidden.
		setObjectInteraction(BG, MGUIInteraction.interactionPhase.all, showSkip, tapArea);
		
		_btnSkip = createLabeledRectangularBtn("SKIP",OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue);
		_btnSkip.lx = rightBorder - _btnSkip.w2 - 10;
		_btnSkip.ly = bottomBorder + _btnSkip.h2 + 10;
		_btnSkip.gameObject.SetActive(false);
		
		setObjectInteraction(_btnSkip, MGUIInteraction.interactionPhase.all, skipIntro, OTTTDAssets.sfx.sfx_uiNegative, 1.5f, "");
		
		createObjectFromPrefab(OTTTDAssets.instance.gameIntro);
		
		MGSoundManager.instance.setMusic("music_intro", false);
	}
	
	private void showSkip(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			if(!_btnSkip.gameObject.activeSelf)
				_btnSkip.gameObject.SetActive(true);
		}
	}
	
	private void skipIntro(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// Jumps the clock to 24.5, past stage 4, so the next Update finishes the sequence.
			_introSeq = (_stage4 + 1.0f);
		}
	}
	
	private void setContentForStage(float inStage)
	{
		// Stage times double as identifiers; comparing them with == works because both sides come
		// from the same fields.
		if(_currentStage == inStage)
			return;
		
		if(inStage == _stage1)
		{
			
		}
		
		if(inStage == _stage2)
		{
			
		}
		
		if(inStage == _stage3)
		{
			
		}
		
		if(inStage == _stage4)
		{
		}
		
		if(inStage == _stage5)
		{
			LeaveThisArea();
			if(isReplay)
			{
				UI_MenuSystem.instance.openUIScreen("levelSelect");
			}
			else
			{
				UI_MenuSystem.instance.openUIScreen("newTeamMember");
			}
			
			MGSoundManager.instance.setMusic("music_menu", true);
		}
		
		_currentStage = inStage;
	}
	
	private void LeaveThisArea()
	{
	}
	
	public override void Update()
	{
		base.Update();
		
		// Each range selects the stage whose time lies ahead, e.g. a clock of 10 falls in [9, 13)
		// and selects stage 3.
		if(_screenOpen && _runningSequence)
		{
			// 1) increment the timeline
			_introSeq += MGTime.deltaTime;
			
			// 2) logic goes here on what to show when
			if(_introSeq < _stage1)
			{
				setContentForStage(_stage1);
			}
			
			if(_introSeq >= _stage1 && _introSeq < _stage2)
			{
				setContentForStage(_stage2);
			}
			
			if(_introSeq >= _stage2 && _introSeq < _stage3)
			{
				setContentForStage(_stage3);
			}
			
			if(_introSeq >= _stage3 && _introSeq < _stage4)
			{
				setContentForStage(_stage4);
			}
			
			if(_introSeq >= _stage4)
			{
				setContentForStage(_stage5);
				// Stops the clock so the next screen is opened only once.
				_runningSequence = false;
			}
		}
	}
}
