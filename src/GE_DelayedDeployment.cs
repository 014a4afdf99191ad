/*
 * Holds a unit back from the map until a countdown ends, then reveals it or drops it in according
 * to the delay mode. setMode stores the mode and the delay. initiateDeployment marks the
 * deployment as started; for the three install modes, when fallingFX is assigned, it also lifts
 * that object 2000 units up and creates the incoming marker and the name label. Each Update runs
 * the current mode's branch: the reveal modes activate the unit, while the tower and custom deploy
 * modes lower fallingFX until it lands, then play smoke and camera shake and finish the unit
 * before destruct. hasInstall_delayedDeploy has no Update behaviour.
 */
using UnityEngine;

public class GE_DelayedDeployment : MGBaseObject
{
	public enum ENUM_DelayMode
	{
		inactive,
		noInstall_normalReveal,
		noInstall_customReveal,
		hasInstall_delayedDeploy,
		towerInstall,
		hasInstall_customDeploy
	}
	
	/// <summary>
	/// Picks which branch of Update runs each frame; set through setMode so the countdown is stored
	/// with it.
	/// </summary>
	public ENUM_DelayMode delayMode;
	
	

	public GE_BaseUnit unit;
	
	
	
	/// <summary>
	/// Strength passed to shakeCamera when fallingFX lands.
	/// </summary>
	public float shakeVel = 100f;
	
	/// <summary>
	/// Sideways offset of the two outer streak lines drawn beside the falling object in
	/// doFallingFx.
	/// </summary>
	public float motionLineOffsetWidth = 100f;
	
	/// <summary>
	/// Uniform scale given to fallingFX when the drop is set up.
	/// </summary>
	public float dropBlurScale = 1f;
	
	public float markerScale = 4.5f;
	
	/// <summary>
	/// Shown in upper case on the name label above the deployment.
	/// </summary>
	public string deployMSG = string.Empty;
	
	public string deploymentID;
	
	public GameObject fallingFX;
	
	/// <summary>
	/// Seconds left before the reveal or drop begins; decremented by MGTime.deltaTime, and the mode
	/// acts once it goes below zero.
	/// </summary>
	private float _delayTime;
	
	/// <summary>
	/// Set by initiateDeployment; the two custom modes do nothing until it is true, and custom
	/// deploy clears it on landing.
	/// </summary>
	private bool _isDeploying;
	private MGBaseObject _incomingDeploymentMarker;
	private MGSpriteString _deploymentName;
	/// <summary>
	/// Remembers which alpha the label last got, so FlashText calls setColor only when the flash
	/// state changes.
	/// </summary>
	private bool _textFlash;
	
		/// <summary>
		/// Turret name used for a normal install and for an upgrade; a transform uses transformID
		/// instead.
		/// </summary>
		public string towerInstallationName = string.Empty;
	public int installationLevel = 1;
	public bool revealBuildPoint = false;
	/// <summary>
	/// When both flags are set, the upgrade wins over the transform.
	/// </summary>
	public bool isTowerUpgrade = false;
	public bool isTransform = false;
	
	public string transformID = string.Empty;
	

	public int transformPath;
	
	public int upgradeLevel = -1;
	
	public string landingSound = string.Empty;
	
	/// <summary>
	/// Landing position applied to a hero unit; other unit types keep their own position.
	/// </summary>
	public Vector3 deployPosition = Vector3.zero;
		

	
		
		public override void init ()
		{
			base.init ();
			
			
		}

		
		
		/// <summary>
		/// Only an undefined mode value reaches the error log; every defined mode just keeps the
		/// stored mode and delay.
		/// </summary>
		public void setMode(ENUM_DelayMode inMode, float inDelay)
		{
			delayMode = inMode;
			
			_delayTime = inDelay;
			
			switch(delayMode)
			{
					case ENUM_DelayMode.inactive:
						
						break;
					
					case ENUM_DelayMode.noInstall_normalReveal:
						
						break;
						
					case ENUM_DelayMode.noInstall_customReveal:
						
						break;
					
					case ENUM_DelayMode.hasInstall_delayedDeploy:
						
						break;
						
					case ENUM_DelayMode.towerInstall:
						
						break;
						
					case ENUM_DelayMode.hasInstall_customDeploy:
						
						break;
						
					default:
					
					Debug.LogError("bad delay mode: " + inMode);
					
						break;
			}
		}
		
		/// <summary>
		/// Needed before the custom modes count down; towerInstall and noInstall_normalReveal run
		/// without it, but towerInstall still relies on the label created here.
		/// </summary>
		public void initiateDeployment()
		{
			_isDeploying = true;
			
			bool fx = false;
			
			switch(delayMode)
			{
				case ENUM_DelayMode.inactive:
					
					break;
				
				case ENUM_DelayMode.noInstall_normalReveal:
					
					break;
					
				case ENUM_DelayMode.noInstall_customReveal:
					
					break;
				
				case ENUM_DelayMode.hasInstall_delayedDeploy:
					
					fx = true;
					
					break;
				
				
				case ENUM_DelayMode.towerInstall:
					
					fx = true;
					
					break;
                    
				case ENUM_DelayMode.hasInstall_customDeploy:

					fx = true;
					
					break;

					
				default:
				
				Debug.LogError("bad delay mode: " + delayMode);
				
					break;					
			}

			
			if(fx)
			{
					if(fallingFX != null)
					{
						// The object starts 2000 units up, and doFallingFx lowers it by 120 per
						// deltaP; at deltaP 1 it passes the 50-unit landing height on step 17,
						// since 2000 - 120 * 17 = -40.
						fallingFX.transform.localPosition = new Vector3(0,2000f,0);
						
						fallingFX.transform.localScale = Vector3.one * dropBlurScale;
						
						//create visual indicator
						_incomingDeploymentMarker = GE_GameMap.instance.createObjectFromPrefab(OTTTDAssets.instance.mapHUD_incomingDeployment);
						// Parented to the deployment so the marker sits 2.5 units above it and
						// follows it.
						_incomingDeploymentMarker.transform.parent = transform;
						_incomingDeploymentMarker.transform.localPosition = new Vector3(0f, 2.5f,0f);
						_incomingDeploymentMarker.transform.localScale = Vector3.one * markerScale;
						
						// Same parenting as the marker, placed 10 units up.
						_deploymentName = GE_GameMap.instance.createCustomObject<MGSpriteString>("deploymentName");
						_deploymentName.transform.parent = transform;
						_deploymentName.transform.localPosition = new Vector3(0f, 10f,0f);
						_deploymentName.alignment = MGSpriteString.stringAlignment.center;
						_deploymentName.setString(deployMSG.ToUpper(), "font_OTTTD_heading", Color.white, true);
						_deploymentName.transform.Rotate(90f,0f,0f);
					}
			}
		}
		
		/// <summary>
		/// Makes fallingFX visible, moves it down and draws three white streaks: one above its
		/// centre and two at plus and minus motionLineOffsetWidth.
		/// </summary>
		private void doFallingFx()
		{
			if(fallingFX != null)
			{
				if(fallingFX.activeSelf == false)
				{
					fallingFX.gameObject.SetActive(true);
				}
				
				fallingFX.transform.localPosition += new Vector3(0,-120f * MGTime.deltaP,0);
				
				GE_SubSys_FXManager.instance.addGradientGeometryLine(GE_SubSys_FXManager.blendMode.addMode, fallingFX.transform.position, fallingFX.transform.position + new Vector3(0, 150f * MGTime.deltaP, 0), 20f, Color.white, Color.white * 0.9f, 10f, 0.9f, true);
				
				GE_SubSys_FXManager.instance.addGradientGeometryLine(GE_SubSys_FXManager.blendMode.addMode, fallingFX.transform.position + new Vector3(motionLineOffsetWidth, 30f, 0), fallingFX.transform.position + new Vector3(motionLineOffsetWidth, 120f * MGTime.deltaP, 0), 20f, Color.white, Color.white * 0.9f, 10f, 0.9f, true);
				
				GE_SubSys_FXManager.instance.addGradientGeometryLine(GE_SubSys_FXManager.blendMode.addMode, fallingFX.transform.position + new Vector3(-motionLineOffsetWidth, 30f, 0), fallingFX.transform.position + new Vector3(-motionLineOffsetWidth, 120f * MGTime.deltaP, 0), 20f, Color.white, Color.white * 0.9f, 10f, 0.9f, true);

			}
		}
    public override void Update ()
    {
        base.Update ();

		
		switch(delayMode)
		{
				case ENUM_DelayMode.inactive:
					
					break;
				
				case ENUM_DelayMode.noInstall_normalReveal:
				
					
			
					_delayTime -= MGTime.deltaTime;
					
					if(_delayTime < 0)
					{
						// This mode counts down without waiting for initiateDeployment.
						unit.gameObject.SetActive(true);
						destruct();	
					}
					
					break;
					
				case ENUM_DelayMode.noInstall_customReveal:
				
			
				// Custom reveal waits until initiateDeployment has run.
				if(_isDeploying && unit != null)
				{
					
					_delayTime -= MGTime.deltaTime;
					
					if(_delayTime < 0)
					{
						unit.gameObject.SetActive(true);
						
						
						
						
						destruct();	
					}					
				}
				break;
				
				case ENUM_DelayMode.hasInstall_delayedDeploy:
					
					break;
				
				// Unlike the custom modes, this branch does not wait for initiateDeployment; the
				// countdown starts as soon as the mode is set.
				case ENUM_DelayMode.towerInstall:
					
			
						
						_delayTime -= MGTime.deltaTime;
						
						if(_delayTime < 0)
						{
							doFallingFx();
							
							if(fallingFX != null)
							{
								// Landing needs a unit; without one the object keeps falling past
								// 50.
								if(fallingFX.transform.localPosition.y <= 50f && unit != null)
								{
									TriggerSmokeFx(fallingFX.transform.position);
									
									
										
										GE_GameMap.instance.shakeCamera(shakeVel);
										
										// Only a tower unit completes the install; for any other
										// unit type the smoke and camera shake repeat each frame
										// without destruct.
										GE_BaseTower tower = unit as GE_BaseTower;
										
										if(tower != null)
										{
											//deploy tower
												if(isTowerUpgrade)
												{
													tower.upgrade(towerInstallationName, installationLevel);									
												}
												else if(isTransform)
												{
													tower.installTurretByName(transformID, false, installationLevel);
												}
												else
												{
													
													tower.installTurretByName(towerInstallationName, false, installationLevel);
												}
											
											// Clears the tower's link to this deployment before it
											// is destroyed.
											tower.pendingDeployment = null;
											
											MGSoundManager.instance.playSoundByName("towerThud", false, 1f, false);
											
											// Switching to inactive makes any later Update on this
											// object do nothing.
											setMode(ENUM_DelayMode.inactive, 0f);
											
											destruct();	
											
											
										}
								}
								
								
							}
							
						}
						

						// Assumes the name label exists; it is created only when fallingFX was set
						// in initiateDeployment.
						FlashText();
					
					break;
					
				case ENUM_DelayMode.hasInstall_customDeploy:
				
				// Both a started deployment and a unit are required before the countdown runs.
				if(_isDeploying && unit != null)
				{
					
					_delayTime -= MGTime.deltaTime;
					
					if(_delayTime < 0)
					{
						doFallingFx();
						
						if(fallingFX != null)
						{
							if(fallingFX.transform.localPosition.y <= 50f)
							{
								TriggerSmokeFx(fallingFX.transform.position);
								
								GE_GameMap.instance.shakeCamera(shakeVel);
								
								// Destroying and nulling fallingFX stops doFallingFx and the
								// landing check from running again.
								GameObject.Destroy(fallingFX.gameObject);
								
								fallingFX = null;
								
								_isDeploying = false;
								
								// An empty landingSound means no sound is played.
								if(landingSound != string.Empty)
								{
									MGSoundManager.instance.playSoundByName(landingSound, false, 1f, false);
								}
								
								if(_incomingDeploymentMarker != null)
								{
									_incomingDeploymentMarker.destruct();
								}
								
								// A hero is moved to deployPosition and finalised; any other unit
								// is switched on together with its weapon, if it has one.
								GE_BaseHero hero = unit as GE_BaseHero;
								if(hero != null)
								{
									hero.setPosition(deployPosition);
									hero.finaliseDeploy();
									
								}
								else
								{
									unit.gameObject.SetActive(true);
									
									if(unit.hasWeapon())
									{
										unit.getWPN().gameObject.SetActive(true);
									}
								}
								
									destruct();
							}
						}
						
		
					}
					

					FlashText();
				}
					
					break;
					
				default:
				
				Debug.LogError("bad delay mode");
				
					break;
		}
	
		
    }	
	
	/// <summary>
	/// The label flashes on a 12-steps-per-second clock taken from the countdown: flashStep modulo
	/// 4 equal to 3 gives alpha 0.8, and 0 to 2 gives 0.3. The +500 keeps the value positive after
	/// _delayTime goes negative. For example, _delayTime 2.25 gives 6027, so 3 and bright; 2.2
	/// gives 6026, so 2 and dim.
	/// </summary>
	private void FlashText()
	{
		int flashStep = (int)((_delayTime + 500) * 12);
		
		if((flashStep % 4) > 2)
		{
			if(_textFlash == false)
			{
				_deploymentName.setColor(new Color(1f,1f,1f,0.8f));
				
				_textFlash = true;
			}
		}
		else
		{
			if(_textFlash == true)
			{
				_deploymentName.setColor(new Color(1f,1f,1f,0.3f));
				
				_textFlash = false;
			}			
		}
	}
	
	/// <summary>
	/// The smoke is always placed at height 10, whatever height the object landed from.
	/// </summary>
	private void TriggerSmokeFx(Vector3 pos)
	{
		pos.y = 10f;
			
			GameObject.Instantiate(OTTTDAssets.instance.fx_groundSmokeSplash, pos, Quaternion.identity);
	}
	
	
}
