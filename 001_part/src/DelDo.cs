/// <summary>
/// Internal callback delegate with no parameters and no return value.
/// </summary>
internal delegate void DelDo();
