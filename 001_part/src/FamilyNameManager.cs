/// <summary>
/// The family names that CreatRole's dice draws from (Resources/Data/FamilyName.json).
/// </summary>
public class FamilyNameManager : NameManager<FamilyNameManager, FamilyNameManager.Row>
{
    public class Row : NameRow
    {
        public string Familyname;
    }

    public FamilyNameManager()
        : base("FamilyName")
    {
    }
}
