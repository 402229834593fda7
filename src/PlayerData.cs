/// <summary>
/// What DataManager saves to PlayerData.xml: the tutorial flag, the chosen sword and rope, and the
/// best height reached, which unlocks swords and ropes.
/// </summary>
public class PlayerData
{
    public bool HaveTutorial;
    public int SwordIndex;
    public int RopeIndex;
    public int HeightRecord;
}
