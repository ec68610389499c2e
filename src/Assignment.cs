/// <summary>
/// The mission types of ek_system_assignment.Missiontype.
/// </summary>
public enum Assignment
{
    user = 2
}
