/// <summary>
/// Identifies a level blueprint's theme, with Invalid as the zero default.
/// </summary>
public enum BlueprintTheme
{
    Invalid,

    Forest,

    Village

}
