/// <summary>
/// Holds six integer values describing a menu entry, each kept in a private field behind a plain
/// get/set property. The setters store whatever they receive without checks, so zero, negative or
/// repeated values pass through unchanged and callers must keep any ranges themselves.
/// </summary>
public class MenuInfo
{
    private int menuID;
    private int roleID;
    private int restaurantID;
    private int tempID;
    private int levelNum;
    private int max;
    public int MenuID
    {
        get
        {
            return this.menuID;
        }
        set
        {
            this.menuID = value;
        }
    }

    public int RoleID
    {
        get
        {
            return this.roleID;
        }
        set
        {
            this.roleID = value;
        }
    }

    public int RestaurantID
    {
        get
        {
            return this.restaurantID;
        }
        set
        {
            this.restaurantID = value;
        }
    }

    public int TempID
    {
        get
        {
            return this.tempID;
        }
        set
        {
            this.tempID = value;
        }
    }

    public int LevelNum
    {
        get
        {
            return this.levelNum;
        }
        set
        {
            this.levelNum = value;
        }
    }

    public int Max
    {
        get
        {
            return this.max;
        }
        set
        {
            this.max = value;
        }
    }

    /// <summary>
    /// Sets nothing, so every value reads as zero until its setter is called.
    /// </summary>
    public MenuInfo()
    {
    }
}
