/// <summary>
/// What a Waiter is doing; the manager hands a waiter new work only in Idle.
/// </summary>
public enum EWaiterState
{
    Idle,               //空闲
    ToServer,           //走向顾客
    Ording,             //点菜
    TakeFood,           //去取菜
    SendFood,           //送菜
    PutDishOntoTable,   //放菜
    GoToTheDoor,        //去门口
}
