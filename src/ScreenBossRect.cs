/*
 * Counts down a boss launch while the local player stands in the trigger. Entering shows rectUI,
 * plays bossEffect and enables Update, and leaving hides it and cancels the count. At zero the
 * parent ScreenBossMono either receives its eventTrigger name plus Trigger as a message or has
 * ReadyToFight called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenBossRect : MonoBehaviour
{
    public GameObject bossEffect;
    public GameObject rectUI;
    public Text warn;
    public Text time;

    ScreenBossMono mono;
    GameObject monoObject;
    float delayTime = 10f, runTime, valueTime;

    //--------------------------------------
    void Awake()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.enabled = false;

        SphereCollider collider = GetComponent<SphereCollider>();
        collider.enabled = false;
    }//***

    //--------------------------------------
    void Start()
    {
        rectUI.SetActive(false);
        mono = transform.parent.GetComponent<ScreenBossMono>();
        monoObject = mono.gameObject;
        // Update stays off until the player enters; trigger callbacks still reach a disabled
        // MonoBehaviour, which lets OnTriggerEnter turn it back on.
        enabled = false;
    }

    void Update()            // 切换场景计时
    {
        // Lerp clamps its factor, so after 3.6 s the value is 6.4 (shown as 6), and from 10 s on
        // it is exactly 0, which ends the countdown.
        valueTime = Mathf.Lerp(delayTime, 0, (Time.time - runTime) / delayTime);

        time.text = Mathf.Round(valueTime).ToString();

        if (valueTime == 0)
        {
            if (mono.eventTrigger.Length > 0)
            {
                monoObject.SendMessage(mono.eventTrigger + "Trigger");
            }
            else
            {
                mono.ReadyToFight();
            }

            enabled = false;
            rectUI.SetActive(false);
        }

    }

    //--------------------------------------
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == Data.localPlayer)
        {
            enabled = true;
            runTime = Time.time;
            rectUI.SetActive(true);
            bossEffect.particleSystem.Play();
            warn.text = Data.LoadUIText("rectUI", "launch");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == Data.localPlayer)
        {
            enabled = false;
            rectUI.SetActive(false);
            bossEffect.particleSystem.Stop();
        }
    }
}
