/// <summary>
/// Game-wide enums and the tuning values of abilities and skills. An ability's value at a rank is
/// base + Inc * skillRank, so the Inc values are chosen to reach a sensible strength at max rank.
/// </summary>
public static class GE_GameConst
{
	/// <summary>
	/// special ignores resistances and shields (used to apply a prebuilt tower's starting damage).
	/// </summary>
	public enum dmgType { physical, energy, fire, special }
	/// <summary>
	/// Member names equal the tower types in gamedata.xml. unused_empty (none, so also the value of
	/// an unset field) and _auto are sentinels; rift is the HQ's rift and has no data.
	/// </summary>
	public enum towerArchType { unused_empty, _auto, gatling, pulseCannon, rocket, shock, blamwitzer, velocadrone, omnicannon, disruptorchet, needler, AABattery, shieldEmitter, healthGun, rift }

	// Passive skills: fractions per rank.
	public static float getAbilityVal_fieldMedicHealPBase() { return 0.0005f; }
	public static float getAbilityVal_fieldMedicHealPRankInc() { return 0.00025f; }
	public static float getSkillVal_frontLine() { return 0.03125f; }
	public static float getSkillVal_pointBlank() { return 0.0625f; }
	public static float getSkillVal_fieldProfessorMultiplier() { return 0.1f; }
	public static float getSkillVal_fieldProfessorMultiplierInc() { return 0.05f; }

	// Counts.
	public static int getAbilityVal_rocketHellNumRockets() { return 6; }
	public static int getAbilityVal_rocketHellNumRocketsInc() { return 2; }
	public static int getSkillVal_deathpocalypseNumBombs() { return 8; }
	public static int getSkillVal_deathpocalypseNumBombsInc() { return 2; }
	public static int getSkillVal_electroBombNumBombs() { return 3; }
	public static int getSkillVal_electroBombNumBombsInc() { return 1; }
	public static int getSkillVal_fireBombNumBombs() { return 3; }
	public static int getSkillVal_fireBombNumBombsInc() { return 1; }

	// Damage: per hit, except quantumField which is per frame step (x60 per second).
	public static float getSkillVal_LRMDMG() { return 300f; }
	public static float getSkillVal_LRMDMGInc() { return 100f; }
	public static float getSkillVal_fireMineDMG() { return 150f; }
	public static float getSkillVal_fireMineDMGInc() { return 50f; }
	public static float getSkillVal_landMineDMG() { return 200f; }
	public static float getSkillVal_landMineDMGInc() { return 75f; }
	public static float getSkillVal_quantumFieldDMG() { return 0.5f; }
	public static float getSkillVal_quantumFieldDMGInc() { return 0.25f; }
	public static float getSkillVal_shockWaveDMG() { return 40f; }
	public static float getSkillVal_shockWaveDMGInc() { return 10f; }

	// Fractions: damage taken, returned or added.
	public static float getSkillVal_rebounderPercent() { return 1f; }
	public static float getSkillVal_rebounderPercentInc() { return 0.25f; }
	public static float getSkillVal_ruinDamage() { return 0.25f; }
	public static float getSkillVal_ruinDamageInc() { return 0.25f; }
	public static float getSkillVal_ultraTowerDMGBoost() { return 0.25f; }
	public static float getSkillVal_ultraTowerDMGBoostInc() { return 0.0625f; }

	// Radii in world units (the effects double them for the wave's full size).
	public static float getSkillVal_antiRealityRadius() { return 100f; }
	public static float getSkillVal_antiRealityRadiusInc() { return 10f; }
	public static float getSkillVal_repairWaveRadius() { return 100f; }
	public static float getSkillVal_repairWaveRadiusInc() { return 10f; }
	public static float getSkillVal_shieldWaveRadius() { return 120f; }
	public static float getSkillVal_shieldWaveRadiusInc() { return 8f; }
	public static float getSkillVal_shockWaveRadius() { return 100f; }

	// Durations in seconds. The cloaking field shows the disruption field's values, so both match.
	public static float getSkillVal_airSupportDuration() { return 20f; }
	public static float getSkillVal_airSupportDurationInc() { return 4f; }
	public static float getSkillVal_autoMarkDuration() { return 20f; }
	public static float getSkillVal_autoMarkDurationInc() { return 10f; }
	public static float getSkillVal_badPotionLifespan() { return 20f; }
	public static float getSkillVal_badPotionLifespanInc() { return 5f; }
	public static float getSkillVal_cloakDuration() { return 5f; }
	public static float getSkillVal_cloakDurationInc() { return 1f; }
	public static float getSkillVal_cloakingFieldDuration() { return 8f; }
	public static float getSkillVal_cloakingFieldDurationInc() { return 2f; }
	public static float getSkillVal_cripplingBlastDuration() { return 3f; }
	public static float getSkillVal_cripplingBlastDurationInc() { return 0.5f; }
	public static float getSkillVal_defenderDroneDuration() { return 30f; }
	public static float getSkillVal_defenderDroneDurationInc() { return 5f; }
	public static float getSkillVal_disruptionFieldLifespan() { return 8f; }
	public static float getSkillVal_disruptionFieldLifespanInc() { return 2f; }
	public static float getSkillVal_hackDuration() { return 4f; }
	public static float getSkillVal_hackDurationInc() { return 1f; }
	public static float getSkillVal_markDuration() { return 10f; }
	public static float getSkillVal_markDurationInc() { return 1f; }
	public static float getSkillVal_quantumFieldLifespan() { return 10f; }
	public static float getSkillVal_quantumFieldLifespanInc() { return 2.5f; }
	public static float getSkillVal_remoteRepairCooloff() { return 120f; }
	public static float getSkillVal_remoteRepairCooloffInc() { return -8f; }
	public static float getSkillVal_ruinDuration() { return 5f; }
	public static float getSkillVal_ruinDurationInc() { return 1f; }
	public static float getSkillVal_satCannonDuration() { return 5f; }
	public static float getSkillVal_satCannonDurationInc() { return 1f; }
	public static float getSkillVal_shieldDeployDuration() { return 10f; }
	public static float getSkillVal_shieldDeployDurationInc() { return 2f; }
	public static float getSkillVal_shieldWaveDuration() { return 8f; }
	public static float getSkillVal_shieldWaveDurationInc() { return 1f; }
	public static float getSkillVal_shockWaveSlowDuration() { return 2f; }
	public static float getSkillVal_shockWaveSlowDurationInc() { return 0.25f; }
}
