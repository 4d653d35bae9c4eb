public class CustomerConstValue
{
    /// <summary>
    /// Upper limit on the number of customers that can be generated.
    /// </summary>
    public static int maxNum = 30;//最大生成的客人数
}
