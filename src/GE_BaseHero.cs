using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Player hero built from a GE_HeroDataFile: its weapon in handR, its passive skills and up to two
/// active abilities, its voice lines, tower repair and death. With isInUI set it is only a model
/// for the menus and Update just applies its rotation.
/// </summary>
public class GE_BaseHero : GE_BaseUnit
{
	public GE_HeroDataFile datafile;
	public Transform handR;
	public BoxCollider hitBox;
	public UIO_HeroCard heroCard;
	public bool hasAbilitiesInUI;
	public bool isInUI;
	public bool isClone;
	public float repairSpeed = 0.0025f;
	public float repairRadius = 200f;
	public int repairGunMedicLevel;

	private List<GE_BaseActiveAbility> _activeAbilities = new List<GE_BaseActiveAbility>();
	private List<GE_BasePassiveSkill> _ongoingSkills = new List<GE_BasePassiveSkill>();
	private bool _isVillain;

	/// <summary>
	/// The hero's weapon comes from its data file in initEquipment, not at init.
	/// </summary>
	public override void installDefaultWeapon()
	{
	}

	/// <summary>
	/// Builds the equipped weapon (or the prefab's default weapon) in handR.
	/// </summary>
	public void initEquipment()
	{
		string wpnName = datafile.getWeaponPrefabName();
		Transform prefab = defaultWeapon;
		if(!string.IsNullOrEmpty(wpnName) && OTTTDAssets.instance.checkWeaponExists(wpnName))
			prefab = OTTTDAssets.instance.getHeroWeaponByName(wpnName);
		if(_wpn != null)
			_wpn.destruct();
		setWeapon(_parentSystem.createTypedObjectFromPrefab<GE_BaseWeapon>(prefab), handR);
	}

	/// <summary>
	/// Swaps the held weapon; the previous one is left to the caller.
	/// </summary>
	public void setWeapon(GE_BaseWeapon inWeapon, Transform inHand)
	{
		installWeapon(inWeapon, inHand);
		if(_wpn != null)
			_wpn.gameObject.SetActive(true);
	}

	/// <summary>
	/// Applies each passive skill once (keeping those with an ongoing effect) and equips the A and
	/// B abilities, owner set before their init.
	/// </summary>
	public void initSkills()
	{
		_activeAbilities.Clear();
		_ongoingSkills.Clear();
		foreach(GE_HeroSkill skill in datafile.skillRanks.Values)
		{
			GE_BasePassiveSkill passive = skill as GE_BasePassiveSkill;
			if(passive != null)
			{
				passive.applyInitialEffect(this);
				if(passive.hasOnGoingEffect)
					_ongoingSkills.Add(passive);
			}
		}
		addActiveAbility(datafile.getEquippedAbilityA());
		addActiveAbility(datafile.getEquippedAbilityB());
	}

	private void addActiveAbility(GE_BaseActiveAbility inAbility)
	{
		if(inAbility == null)
			return;
		inAbility.heroUnit = this;
		inAbility.init();
		_activeAbilities.Add(inAbility);
	}

	public List<GE_BaseActiveAbility> getActiveAbilities()
	{
		return _activeAbilities;
	}

	/// <summary>
	/// Makes this hero hostile: it fights heroes and towers with its default weapon.
	/// </summary>
	public void initVillain()
	{
		_isVillain = true;
		if(_wpn == null && defaultWeapon != null)
			installWeapon(_parentSystem.createTypedObjectFromPrefab<GE_BaseWeapon>(defaultWeapon), handR);
	}

	/// <summary>
	/// Called when the drop lands: shows the hero and its weapon and, outside the tutorial, adds
	/// its portrait and ability cards.
	/// </summary>
	public void finaliseDeploy()
	{
		gameObject.SetActive(true);
		if(_wpn != null)
			_wpn.gameObject.SetActive(true);
		_targetPosition = transform.position;
		if(!hasAbilitiesInUI && !isClone && !_isVillain && !GE_GameMap.instance.tutorialMode)
		{
			UI_Screen_Gameplay.instance.addHeroCard(this);
			UI_Screen_Gameplay.instance.addHeroAbilityCards(this);
			hasAbilitiesInUI = true;
		}
		triggerGreetingSound();
	}

	/// <summary>
	/// Kept on the weapon as its "pointBlank" bonus (a fraction).
	/// </summary>
	public void setPointBlankBonusOnWeapon(float inBonus)
	{
		if(_wpn != null)
			_wpn.addSkillBonus("pointBlank", inBonus);
	}

	/// <summary>
	/// Nothing reads a hero's mines, so none is kept.
	/// </summary>
	public void addLandMineToList(GE_LandMine inMine)
	{
	}

	protected override void updateTotalTargets()
	{
		_totalTargetUnitsArray = new List<GE_BaseUnit>();
		if(_isVillain)
		{
			_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getHeroes());
			_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getTowers());
		}
		else
		{
			_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getEnemies());
			_totalTargetUnitsArray.AddRange(GE_SubSys_UnitManager.instance.getVillains());
		}
	}

	public override void dealDamage(float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit = null)
	{
		base.dealDamage(dmg, dType, inSourceUnit);
		if(heroCard != null && !_isDead)
			heroCard.warningFlash();
	}

	/// <summary>
	/// A squad hero's death is written to its data file and starts the soldier-down sequence.
	/// </summary>
	public override void killUnit(GE_BaseUnit inKilledBy = null)
	{
		if(_isDead)
			return;
		if(!_isVillain && !isClone)
		{
			datafile.killHero();
			if(heroCard != null)
				heroCard.setDead();
			playChatter("death");
			GE_GameMap.instance.setSoldierDown(this);
		}
		base.killUnit(inKilledBy);
	}

	public override void Update()
	{
		if(isInUI)
		{
			transform.localRotation = _currentTurnRotation;
			return;
		}
		base.Update();
		if(_isDead || _isVillain)
			return;
		for(int i = 0; i < _activeAbilities.Count; i++)
			_activeAbilities[i].Update();
		for(int i = 0; i < _ongoingSkills.Count; i++)
			_ongoingSkills[i].applyOngoingEffect(this);
		// Tower repair: the closest damaged tower in reach gets repairSpeed per frame step.
		GE_BaseUnit tower = GE_SubSys_UnitManager.instance.getClosestTowerToLocationWithMaxRadius(transform.position, repairRadius, null);
		if(tower != null && tower.getHealthP() < 1f && !tower.isDead)
			(tower as GE_BaseTower).repair(repairSpeed * MGTime.deltaP, false);
		if(repairGunMedicLevel > 0)
		{
			GE_BaseUnit ally = GE_SubSys_UnitManager.instance.getClosestHCAllyToLocationWithMaxRadius(transform.position, repairRadius, this);
			if(ally is GE_BaseHero)
				ally.heal((GE_GameConst.getAbilityVal_fieldMedicHealPBase() + repairGunMedicLevel * GE_GameConst.getAbilityVal_fieldMedicHealPRankInc()) * MGTime.deltaP);
		}
	}

	#region voice
	private MGSoundObj playChatter(string inType)
	{
		Dictionary<string, List<string>> byType;
		List<string> names;
		if(datafile == null || !OTTTDAssets.instance.heroChatter.TryGetValue(datafile.heroClass.ToString(), out byType))
			return null;
		if(!byType.TryGetValue(inType, out names) || names == null || names.Count == 0)
			return null;
		return MGSoundManager.instance.playSoundObj(new SfxItem(MGTools.getRandomElementFromList(names), 1f));
	}

	public MGSoundObj triggerGreetingSound() { return playChatter("greeting"); }
	public MGSoundObj triggerAwaitingOrderSound() { return playChatter("awaitOrder"); }
	public MGSoundObj triggerVictorySound() { return playChatter("victory"); }
	public MGSoundObj triggerTauntSound() { return playChatter("taunt"); }
	public void triggerDefeatSound() { playChatter("defeat"); }
	public void triggerReceiveOrderSound() { playChatter("receiveOrder"); }

	/// <summary>
	/// One kill in four gets a line.
	/// </summary>
	public void triggerAfterKillingSound()
	{
		if(Random.value < 0.25f)
			playChatter("afterKilling");
	}
	#endregion
}
