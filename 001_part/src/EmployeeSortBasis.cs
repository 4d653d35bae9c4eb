public class EmployeeSortBasis
{
    
    /// <summary>
    /// The weights are separated by powers of ten, so summing flags, star and level gives a sort
    /// key where each field outranks the next, as long as the lower fields stay under their gap
    /// (level under 1000, star under 10).
    /// </summary>
    public const int isnew = 10000000;//是否是新员工
    public const int inwork = 1000000;//是否在工作
    public const int star = 100000;//员工星级
    public const int level = 1000;//员工等级
}
