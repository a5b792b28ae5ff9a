/*
 * Attached to the latent-shoot attack buff. Start registers the "RemoveLatentShoot" removal event,
 * and RemoveLatentShootTrigger asks the buffed target's LatentShootMono, when one exists, to
 * remove the remaining effect.
 */
using UnityEngine;

public class LatentShootBuff : MonoBehaviour
{
    private void Start()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        buffInfo.AddRemoveTargetEvent("RemoveLatentShoot");
    }

    private void RemoveLatentShootTrigger()
    {
        BuffInfo buffInfo = GetComponent<BuffInfo>();
        State state = buffInfo.target.GetComponent<State>();
        LatentShootMono latentMono = state.triggerCtrl.GetComponent<LatentShootMono>();
        if (latentMono)
        {
            latentMono.RemoveEffect();
        }
    }
}
