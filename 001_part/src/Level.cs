/// <summary>
/// Build indexes of the scenes as the staff code names them: the restaurant scene (hostel) is 1.
/// </summary>
public enum Level
{
    hostel = 1,
}
