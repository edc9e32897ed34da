/// <summary>
/// Tells badge lookups and the badge picker whether a user badge or a team badge is meant.
/// </summary>
public enum AvatarType
{
    User, Team
}
