using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon's panel: shows the rounds left.
/// </summary>
public class WeaponUI : MonoBehaviour
{
    public void updateAmmo(int ammo) {
        GetComponent<Text>().text = ammo.ToString();
    }
}
