/*
 * A thrower that every 16 seconds spawns a five-second enemy-cloak field of radius 250 at its
 * position and keeps the field on top of itself as it moves.
 */
using UnityEngine;

public class GE_Cultist : GE_Thrower {

	float _invisibilityTimer;
	GE_DynamicForce_ConstantField _cloakingField;
	
	public override void init ()
	{
		base.init ();
	}
	
	public override void Update (){
		
		base.Update();
		_invisibilityTimer +=  MGTime.deltaTime;
		
		if(_invisibilityTimer > 16){
			_invisibilityTimer = 0f;
			// The previous field ends when its lifespan is zeroed, before a new one replaces it.
			if(_cloakingField != null){
				_cloakingField.lifeSpan = 0f;
			}
			_cloakingField = GE_GameMap.instance.spawnConstantFieldAtLocation(transform.position, this, GE_DynamicForce_ConstantField.ENUM_FieldType.enemyCloak);
			_cloakingField.lifeSpan = 5f;
			_cloakingField.radius = 250f;
		}
		
		if(_cloakingField != null){
			_cloakingField.transform.position = transform.position;
		}
		
		
	}
}
