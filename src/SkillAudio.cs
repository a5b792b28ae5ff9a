/*
 * Fades a spawned sound in, keeps it playing for a delay, then fades it out and destroys its
 * GameObject. BaseData supplies the three timings and should be called before Start so that the
 * zero starting volume applies. Start records the target volume and the clock used by both fades.
 */
using UnityEngine;

public class SkillAudio : MonoBehaviour {

    float dealyTime;
    float enterTime;
    float exitTime;
    float runTime;
    float volume;

    bool toDestroy;

	// Use this for initialization
	void Start () {
        runTime = Time.time;
        volume = audio.volume;
        if (enterTime > 0) {
            audio.volume = 0;
        }
	}

    public void BaseData(float dealy, float enter, float exit) {
        dealyTime = dealy;
        enterTime = enter;
        exitTime = exit;
    }

	// Update is called once per frame
	void Update () {
        if (toDestroy) {
            // Fade-out is timed from the moment the delay ended and starts from the volume
            // captured in Start; Lerp clamps, so the object is removed once t reaches 1.
            float temp = (Time.time - runTime) / exitTime;
            audio.volume = Mathf.Lerp(volume, 0f, temp);
            if (temp >= 1f) {
                Destroy(gameObject);
            }
        } else {
            if (enterTime > 0) {
                float temp = (Time.time - runTime) / enterTime;
                audio.volume = Mathf.Lerp(0f, volume, temp);
                if (temp > 1f) {
                    enterTime = 0f;
                }
            }
            // The delay counts down alongside the fade-in, so it is measured from Start as well.
            // With exitTime 0 the object is destroyed at once.
            dealyTime -= Time.deltaTime;
            if (dealyTime <= 0) {
                runTime = Time.time;
                if (exitTime > 0) {
                    toDestroy = true;
                } else {
                    Destroy(gameObject);
                }
            }
        }
	}
}
