/// <summary>
/// Adds GetActive, reporting whether the object is active in the hierarchy.
/// </summary>
public static class GameObjectExtensions
{
	public static bool GetActive(this UnityEngine.GameObject target)
	{
		return target.activeInHierarchy;
	}
}
