/*
 * Spawns one shop item per frame through the sibling UIMeshShop's SpawnGoods, for indices min up
 * to max minus one, then destroys this component.
 */
using UnityEngine;

/// <summary>
/// 购买和合成框架，控制出现效果，每次生成一个物品
/// </summary>
public class UIMeshShopFrame : MonoBehaviour {
    /// <summary>
    /// 开始位置
    /// </summary>
    public int min;
    /// <summary>
    /// 结束位置
    /// </summary>
    public int max;
    private UIMeshShop mono;

    void Start() {
        mono = GetComponent<UIMeshShop>();
    }

    void Update() {
        while (min < max) {
            mono.SpawnGoods(min);
            min++;
            // The return limits the loop to one spawn per Update.
            return;
        }
        Destroy(this);
    }
    
}
