/// <summary>
/// Two enums with implicit values from zero, so SINGLE and NEW are their defaults.
/// </summary>
public enum CATEGORYTYPE
{
    SINGLE,
    TREE,
    OTHER
}

public enum GroupType
{
    NEW,
    EDIT,
    DETAIL
}
