/// <summary>
/// Ten ordered entries, 0 to 9; max, 10, equals their count.
/// </summary>
public enum EJsonOrder
{
	onRoleInfo,
	onRestaurantList,
	onDepotList,
	onEmployeeList,
	onSauceList,
	onCookbookList,
	onFriendList,
	onRoleAdvert,
	onRoleMonth,
	onFashonList,
	max
}
