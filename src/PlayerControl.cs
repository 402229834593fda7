/*
 * Keeps the object last passed to EquipRope in a private field.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    GameObject rope; //装备的绳子

    public void EquipRope(GameObject r)
    {
        rope = r;
    }
}
