/// <summary>
/// One banquet (Resources/Data/Party.json): its name, the friends it may invite, what opening
/// and finishing it at once cost, its running and cooldown seconds and the closeness prize each
/// invited friend brings. state and time are the banquet's current state and the end time of its
/// run or cooldown; the table leaves them at Limited and 0.
/// </summary>
public class Party
{
    /// <summary>
    /// An item ID and a count; ID 20 is closeness (EMoney.QinMiDu).
    /// </summary>
    public class Prize
    {
        public int prizeId;
        public int prizeCount;
    }

    public PartyType type;
    public string name;
    public int friendCount;
    public int startCost;
    public EMoney startCostType;
    public int partyTime;
    public int partyCDTime;
    public int willFinishCount;
    public EMoney willFinishType;
    public Prize qinMiDuPrize;

    public PartyState state;
    public int time;
}
