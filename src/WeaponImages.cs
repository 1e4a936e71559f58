using UnityEngine;

/// <summary>
/// The type of Tank.image1 and image2; the scripts only declare fields of it.
/// </summary>
public class WeaponImages : MonoBehaviour
{
}
