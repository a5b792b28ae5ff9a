/*
 * Gathers a burst of particles into this object's position over delayTime, then switches to the
 * fire effect and hides itself.
 */
using UnityEngine;

public class UIHeroCreateSoul : MonoBehaviour {

	public int count = 250;					//英灵数量
	public float delayTime = 10;			//延迟时间
	public float speed = 1;					//粒子旋转速度
	public float scale = 1;					//粒子大小
	public ParticleSystem firePS;			//火粒子元素
	private bool begin;						
	private ParticleSystem.Particle[] particles;
	private Vector3[] fromLoc;
	public float runTime;
	
	private void Start(){
		particles = new ParticleSystem.Particle[count];
	}
	
	/// <summary>
	/// 聚合动作
	/// </summary>
	private void LateUpdate(){
		if(!begin){
			return;
		}
		// For example, with delayTime 10, after 5 s each particle is halfway from its start and
		// has size 0.5; the size never goes below 0.2.
		float time = (Time.time - runTime) / delayTime;
		int p = particleSystem.GetParticles(particles);
		for (int i=0; i < p; i++){
			//每个粒子都流入点中
			Vector3 toLoc = Vector3.Lerp(fromLoc[i], transform.position, time); 
			particles[i].position = toLoc;
			//越靠近结束，粒子越小
			float size = (1 - time) / 1;
			if(size < 0.2f){size = 0.2f;}
			particles[i].size = size;
			// Resetting the remaining lifetime each frame keeps the particles alive until the
			// gather ends.
			particles[i].lifetime = 1;
		}
		particleSystem.SetParticles(particles, p);
		if(time > 1){
			firePS.Play();
			particleSystem.Stop();
			particleSystem.Clear();
			gameObject.SetActive(false);
			begin = false;
		}
	}
	
	/// <summary>
	/// 开始聚合粒子效果
	/// </summary>
	public void BeginCollect(){
		particleSystem.Emit(count);
		int p = particleSystem.GetParticles(particles);
		// Start positions are read once, right after the burst, and serve as the Lerp origins.
		fromLoc = new Vector3[p];
		for(int i = 0; i < p; i ++){
			fromLoc[i] = particles[i].position;
		}
		particleSystem.startSpeed = 0;
		runTime = Time.time;
		particleSystem.Stop();
		begin = true;
	}
}
