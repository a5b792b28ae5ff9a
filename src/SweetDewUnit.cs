/*
 * Runs one rain cloud. BaseData must set the caster, the per-hit amount, the duration and the
 * sound before Start runs. Start lifts the object 15 units above the terrain and attaches an audio
 * object. Update counts the duration down and, at zero, stops looping and schedules destruction
 * after the particle duration. Each particle hit on a layer-8 unit heals friends or deals real
 * damage to enemies, while hits on layer 9 only spawn a ripple.
 */
using UnityEngine;
using UnitSpace;

public class SweetDewUnit : MonoBehaviour {
	private float hp;
	private float delay;
	private GameObject speller;
	private string sound;
	private bool toPlay;
	private GameObject audioInfo;
	ParticleSystem.CollisionEvent[]	collisionEvents = new ParticleSystem.CollisionEvent[16];
	
	private void Start() {
		transform.position = Data.TerrainLocation(transform.position) + Vector3.up * 15;
		audioInfo = Skill.SkillAudioOnPoint( transform.position, sound, delay, 5, 6 );
		audioInfo.transform.parent = transform;
	}
	
	private void Update() {
		// Once delay reaches 0 or below this returns early, so the wind-down runs only once.
		if( delay <= 0 ) return;
		delay -= Time.deltaTime;
		if( delay <= 0 ) {
			particleSystem.loop = false;
			AutoDestroyTime superTime = gameObject.AddComponent<AutoDestroyTime>();
			superTime.deleteTime = particleSystem.duration;
		}
	}
	
	private void OnParticleCollision(GameObject other) {
		// The sound starts on the first collision, not at spawn.
		if( !toPlay ) {
			toPlay = true;
			audioInfo.audio.Play();
		}
		int safeLength = particleSystem.safeCollisionEventSize;
		// Grows the buffer to the safe size so GetCollisionEvents has room; the buffer never
		// shrinks.
		if( collisionEvents.Length < safeLength ) {
			collisionEvents = new ParticleSystem.CollisionEvent[safeLength];
		}
		int numCollisionEvents = particleSystem.GetCollisionEvents(other, collisionEvents);
		for( int i = 0; i < numCollisionEvents; i++ ) {
			switch( other.layer ) {
			// Layer 8 objects are expected to carry a State component. Only units (heroes are units
			// too) are healed or damaged, and each colliding particle applies hp once.
			case 8:
				GameObject arm = Skill.EffectOnPoint( collisionEvents[i].intersection, "rainSpray", 1 );
				arm.transform.parent = transform;
				State state = other.GetComponent<State>();
				if( state.unitType == UnitType.unit ) {
					RelaType relaState = UnitBuff.RelationState( speller, state );
					if( relaState == RelaType.friend) {
						state.AddHP(hp);
						Skill.EffectUnit(other.gameObject, "sweetDew", "chest");
					} else if( relaState == RelaType.enemy ) {
						state.DamageTarget( speller, hp, DamageType.real);
					}
				}
				break;
			case 9:
				GameObject em = Skill.EffectOnPoint( collisionEvents[i].intersection, "rainRipple", 1 );
				em.transform.parent = transform;
				break;
			}
		}
	}

	public void BaseData( GameObject unit, float data, float delayData, string soundName ) {
		speller = unit;
		hp = data;
		delay = delayData;
		sound = soundName;
	}
	
}
