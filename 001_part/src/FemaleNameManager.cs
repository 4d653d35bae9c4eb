/// <summary>
/// The given names for a female role that CreatRole's dice draws from (Resources/Data/FemaleName.json).
/// </summary>
public class FemaleNameManager : NameManager<FemaleNameManager, FemaleNameManager.Row>
{
    public class Row : NameRow
    {
        public string FemaleName;
    }

    public FemaleNameManager()
        : base("FemaleName")
    {
    }
}
