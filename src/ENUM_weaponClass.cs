/// <summary>
/// Weapon families; each hero class carries one (pistols are shared by saboteur and scientist).
/// random asks createHeroWeapon to pick one of the other six.
/// </summary>
public enum ENUM_weaponClass
{
	machineGun,
	pistol,
	heavy,
	mortar,
	rocketLauncher,
	sniper,
	random
}
