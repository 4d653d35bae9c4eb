/// <summary>
/// The given names for a male role that CreatRole's dice draws from (Resources/Data/MaleName.json).
/// </summary>
public class MaleNameManager : NameManager<MaleNameManager, MaleNameManager.Row>
{
    public class Row : NameRow
    {
        public string MaleName;
    }

    public MaleNameManager()
        : base("MaleName")
    {
    }
}
