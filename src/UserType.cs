/// <summary>
/// Three user tiers; Starter is the zero default.
/// </summary>
public enum UserType
{
    Starter,Buyer,Vip
}
