/*
 * Data only: three cut settings, with no behaviour.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
    public float cutExcludeDistance;
    public float cutMinSpeed;
    public float cutLossVelocity;
}
