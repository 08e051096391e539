/// <summary>
/// One weapon's stats as the shop shows them; isLock is 1 when unlocked and 0 when locked.
/// </summary>
public class ShopValue {
    public int id;
    public string type;
    public int count;
    public int weaponType;
    public int shotType;
    public float shotCD;
    public int shotRange;
    public int shotLength;
    public int shotDamage;
    public int isLock;
}
