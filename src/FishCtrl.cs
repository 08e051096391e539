using UnityEngine;

public class FishCtrl : MonoBehaviour {

    public int hp = 100;
    //击杀获得金币
    public int gold = 10;

    public bool isDead;

    /// <summary>
    /// At 0 hp or below the fish dies, gives its gold and is removed a second later. A dead fish takes no
    /// more damage.
    /// </summary>
    public void TakeDamage(int damage) {
        if (isDead) return;
        hp -= damage;
        if (hp <= 0) {
            isDead = true;
            GameUIManager.instance.goldCount += gold;
            Destroy(gameObject, 1f);
        }
    }
}
