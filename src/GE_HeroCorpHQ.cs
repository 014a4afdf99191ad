/*
 * Headquarters unit with a quarter-radial sprite health bar. Damage to it flashes the gameplay UI
 * and, below 75% health, can be reduced by dmgDampen. On death it hides its models and keeps
 * spawning explosions around itself.
 */
using UnityEngine;

public class GE_HeroCorpHQ : GE_BaseUnit {
    private float _deadTimer;
    public GameObject baseObj, topObj, towerLoc;
    private bool _activatedHealthBar;
    public float dmgDampen = 1;
    public override void init () {
        base.init ();
        // Read by updateHealthBar to place the bar relative to the HQ.
        _healthBarOffset = new Vector3(0, 1, -110);
        createHealthBar();
        UnitName = "Herocorp HQ";
        canMove = true;
    }
    
    /// <summary>
    /// Left empty so the HQ carries no weapon.
    /// </summary>
    public override void installDefaultWeapon () {
    }
    
    public override void dealDamage (float dmg, GE_GameConst.dmgType dType, GE_BaseUnit inSourceUnit) {
        if (!_isDead) {
            UI_Screen_Gameplay.instance.flashHQDamage();
            // Dampening applies only when dmgDampen is below 1 and health is under 75%. For
            // example, dmgDampen 0.5 turns 100 damage into 50.
            if (dmgDampen < 1 && getHealthP() < 0.75f) {
                dmg *= dmgDampen;
            }
            base.dealDamage (dmg, dType, inSourceUnit);
        }
    }
    
    public override void killUnit (GE_BaseUnit inKilledBy = null) {
        // Guard so the death effects run once.
        if (_isDead) return;
        _isDead = true;
        GE_SubSys_FXManager.instance.createShrapExplosionAt(transform.position+new Vector3(0, 11, 0), 33, 3.0f, OTTTDAssets.instance.shrap_steamCrust_pinata, Vector3.zero, true);
        GE_SubSys_FXManager.instance.createExplosionAtLocation(transform.position+new Vector3(MathLib.rsplit*100, MathLib.rsplit*50, MathLib.rsplit*100), 2.0f);
        MGSoundManager.instance.playSoundByName("hqdeath", false, 0.75f);
        // Renderers are hidden rather than the object removed, so Update keeps running the
        // dead-state explosions.
        baseObj.renderer.enabled = false;
        topObj.renderer.enabled = false;
    }
    
    protected override void createHealthBar () {
        // Prevents a second bar from being created.
        if (_healthBar != null) return;
        _healthBar = _parentSystem.createSpriteNamed("gRadialProgressQuarter");
        _healthBar.transform.parent = transform;
        _healthBar.transform.rotation = Quaternion.Euler(new Vector3(90, 180, 0));
        _healthBar.transform.localScale = Vector3.one*1.2f;
        _healthBarUpdateOverride = false;
    }
    
    protected override void updateHealthBar () {
        if (_healthDisplayed != _health) {
            // Frame index is round(healthP*(frames-1)). With 10 frames and 60% health, 5.4 rounds
            // to frame 5.
            _healthBar.setCurrentFrame((int)Mathf.Floor(Mathf.Round(getHealthP()*(_healthBar.totalFrames-1))));
        }
        _healthBar.transform.position = transform.position + _healthBarOffset;
    }
    
    public override void Update () {
        base.Update ();
        // The UI health bar is activated once, on the first Update.
        if (!_activatedHealthBar) {
            UI_Screen_Gameplay.instance.activateHQHealthBar();
            _activatedHealthBar = true;
        }
        if (_isDead) {
            // Counts deltaTime in sixtieths, so a random explosion fires each time 0.5 deltaTime
            // units pass.
            _deadTimer += MGTime.deltaTime*60;
            if (_deadTimer > 30) {
                _deadTimer = 0;
                GE_SubSys_FXManager.instance.createExplosionAtLocation(transform.position+new Vector3(MathLib.rsplit*250, MathLib.rsplit*50, MathLib.rsplit*250), 1.0f);
            }
        }
    }
}
