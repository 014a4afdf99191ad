/*
 * Shows one active ability as a HUD card. While the ability recharges, the card draws a radial
 * sweep from four quarter sprites driven by ability.timerP and greys the icon. When timerP reaches
 * 1, it plays a ready sound once and pulses the icon. While the ability's effect is prepped, it
 * shows the cancel icon and stays selected. The card destroys itself once its hero is gone or
 * dead. setFrame must run before the first Update, because Update reads all four quarter sprites.
 */
using UnityEngine;

public class UIO_ActiveAbilityCard : UIO_BaseSelectableHUDElement 
{
	public GE_BaseUnit cardOwner;
	public GE_BaseActiveAbility ability;
	
	public GameObject cooldownBase;
	public GameObject cooldownDarken;
	
	public MGBaseObject effectIcon;
	public MGBaseObject cancelIcon;
	
	private MGBaseObject _frameBG;
	private MGBaseObject _frameQ1;
	private MGBaseObject _frameQ2;
	private MGBaseObject _frameQ3;
	private MGBaseObject _frameQ4;
	
	private float _scalePulseTimer;
	
	private bool _enabled = true;
	
	/// <summary>
	/// This becomes true whenever timerP is below 1. Because it starts false, a card that starts
	/// fully charged plays no ready sound.
	/// </summary>
	private bool _prepNotificationSound = false;
	/// <summary>
	/// This starts true, so the first Update runs the cooldown branch once to set the icon colour.
	/// </summary>
	private bool _coolingDown = true;
	
	public override void init(){
		
		base.init();
		
		hitBoxParent = this.gameObject;
	}
	
	public float timerP
	{ get { return ability.timerP; } }
	
	public override float h { 
		get{ return 62f; }
	}
	
	public override float w {
		get{ return 62f; }
	}
	
	/// <summary>
	/// The hit box is 95 by 78, larger than the 62 by 62 that w and h report.
	/// </summary>
	public override BoxCollider addCustomBoxCollider(){
		
		_hitBox = this.gameObject.AddComponent<BoxCollider>();
		_hitBox.size = new Vector3(95f, 78f, 1f);
		_hitBoxSize = _hitBox.bounds.extents;
		
		return _hitBox;
	}
	
	/// <summary>
	/// An unchanged value returns early. The hit box must already exist, from addCustomBoxCollider.
	/// </summary>
	public void setEnabled(bool val){
		if(_enabled == val){
			return;
		}
		
		_enabled = val;
		if(_enabled){
			_hitBox.enabled = true;
		}else{
			_hitBox.enabled = false;
		}
	}
	
	/// <summary>
	/// Each quarter sprite is placed in its own quadrant around the background circle and turned a
	/// further 90 degrees clockwise, so together the four close the circle.
	/// </summary>
	public void setFrame(){
		
		_frameBG = _uiScreen.createSpriteNamed("gRadialFullCircle");
		_frameBG.transform.parent = this.transform;
		MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_frameBG.gameObject, Color.white*0.75f, false);
		
		_frameQ1 = _uiScreen.createSpriteNamed("gRadialSweep");
		_frameQ1.transform.parent = _frameBG.transform;
		_frameQ1.lx = _frameQ1.h2;
		_frameQ1.ly = _frameQ1.h2;
		
		_frameQ2 = _uiScreen.createSpriteNamed("gRadialSweep");
		_frameQ2.transform.parent = _frameBG.transform;
		_frameQ2.lx = _frameQ2.h2;
		_frameQ2.ly = -_frameQ2.h2;
		_frameQ2.transform.Rotate(0f, 0f, -90f);
		
		_frameQ3 = _uiScreen.createSpriteNamed("gRadialSweep");
		_frameQ3.transform.parent = _frameBG.transform;
		_frameQ3.lx = -_frameQ3.h2;
		_frameQ3.ly = -_frameQ3.h2;
		_frameQ3.transform.Rotate(0f, 0f, -180f);
		
		_frameQ4 = _uiScreen.createSpriteNamed("gRadialSweep");
		_frameQ4.transform.parent = _frameBG.transform;
		_frameQ4.lx = -_frameQ4.h2;
		_frameQ4.ly = _frameQ4.h2;
		_frameQ4.transform.Rotate(0f, 0f, -270f);
	}
	
	public override void Update(){
		
		base.Update();
		
		if(_coolingDown){
			
			// Each quarter advances over its own 0.25 span of timerP. For example, at timerP 0.6
			// with 10 frames, Q3 gets (int)(0.4*10-1) = 3 and Q4 stays hidden.
			_frameQ1.setCurrentFrame((int)(ability.timerP/.25f*_frameQ1.totalFrames - 1f));
			
			if(ability.timerP > .25f){
				_frameQ2.gameObject.SetActive(true);
				_frameQ2.setCurrentFrame((int)((ability.timerP - .25f)/.25f*_frameQ2.totalFrames - 1f));
			}else{
				_frameQ2.gameObject.SetActive(false);
			}
			
			if(ability.timerP > .5f){
				_frameQ3.gameObject.SetActive(true);
				_frameQ3.setCurrentFrame((int)((ability.timerP - .5f)/.25f*_frameQ3.totalFrames - 1f));
			}else{
				_frameQ3.gameObject.SetActive(false);
			}
						
			if(ability.timerP > .75f){
				_frameQ4.gameObject.SetActive(true);
				_frameQ4.setCurrentFrame((int)((ability.timerP - .75f)/.25f*_frameQ4.totalFrames - 1f));
			}else{
				_frameQ4.gameObject.SetActive(false);
			}
			
			
			// Cooldown ends only at exactly 1. The sound and pulse run only if a value below 1 was
			// seen since the last ready.
			if(ability.timerP == 1f){
				
				MGMeshUtil.setMeshColorOnGameObject(effectIcon.gameObject, Color.white, false);
				
				if(_prepNotificationSound){
					
					MGSoundManager.instance.playSoundByName("abilityReadyC", true, .27f, false);
					_prepNotificationSound = false;
					
					// pulse scale
					if(effectIcon != null){
						_scalePulseTimer = 2f;
						effectIcon.transform.localScale = Vector3.one * 1.25f;
					}
				}
				
				_coolingDown = false;
			}else{
				// The icon stays grey for any timerP below 1.
				MGMeshUtil.setMeshColorOnGameObject(effectIcon.gameObject, Color.gray, false);
			}
				
		}else{
			
			// Trigger ability cooldown
			if(ability.timerP < 1f){
				// A drop below 1 after the ability was ready restarts the sweep on the next
				// Update.
				_coolingDown = true;
			}
		}
		
		if(effectIcon != null){
			// The scale eases toward 0.75 by the MGTime.delta25 fraction each frame, so the
			// pulse's 1.25 shrinks back smoothly.
			effectIcon.transform.localScale += ((Vector3.one*0.75f) - effectIcon.transform.localScale)*MGTime.delta25;
		}
		
		// effect triggered. Reset sound/scale timers
		if(timerP < 1f){
			_prepNotificationSound = true;
		}
		
		// While the effect is prepped, the cancel icon replaces the effect icon and the card is
		// shown as selected.
		if(ability.activeEffectIsPrepped){
			
			setSelected();
			
			effectIcon.visible = false;
			cancelIcon.visible = true;

		}else{
			setDeselected();
			
			effectIcon.visible = true;
			cancelIcon.visible = false;
		}
		
		// The card destroys itself when its hero is null or dead.
		if(ability.heroUnit == null){ 
			destruct();
		}else if(ability.heroUnit.isDead){
			destruct();
		}
		
		if(_scalePulseTimer > 0f){
			
			if(effectIcon != null){
				// This cycles every 0.5 seconds, with orange shown for a quarter of each cycle.
				// For example, a timer of 1.9 gives 15%4=3, which is orange, and 1.8 gives 14%4=2,
				// which is white.
				int f = (int)(_scalePulseTimer*8f)%4;
				if(f > 2){
					effectIcon.transform.localScale = Vector3.one * .9f;
					MGMeshUtil.setMeshColorOnGameObject(effectIcon.gameObject, OTTTDAssets.gcol_btnOrange, false);
				}else{
					MGMeshUtil.setMeshColorOnGameObject(effectIcon.gameObject, Color.white, false);
				}
			}
			
			_scalePulseTimer -= MGTime.deltaTime;
			if(_scalePulseTimer <= 0f){
				// Reset color
				MGMeshUtil.setMeshColorOnGameObject(effectIcon.gameObject, Color.white, false);
			}
		}
	}
}
