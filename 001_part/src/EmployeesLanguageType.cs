/// <summary>
/// The kinds of staff lines in the language table: Crisis when an employee wants to leave, Fire
/// when the player dismisses one.
/// </summary>
public enum EmployeesLanguageType
{
	Crisis = 1,
	Fire
}
