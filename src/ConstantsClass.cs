/// <summary>
/// Holds one compile-time string constant, shared through a static class.
/// </summary>
public static class ConstantsClass
{
    public const string achievement_swdgfsdfg_s = "ACHIEVEMENT_ID_PLACEHOLDER";
}
