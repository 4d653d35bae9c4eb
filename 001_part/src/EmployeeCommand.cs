/// <summary>
/// 当前员工执行客户指令
/// </summary>
public class EmployeeCommand
{
    public EmployeeInstruction instruction;
    public Menu menu;
    /// <summary>
    /// No checks are done; either argument may be null and is stored as given.
    /// </summary>
    public EmployeeCommand(EmployeeInstruction employeeInstruction, Menu m)
    {
        instruction = employeeInstruction;
        menu = m;
    }
}
