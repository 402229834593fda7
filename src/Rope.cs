/*
 * Data only: a rope's colour gradient, length, speed and pull settings.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
    public Gradient ropeColor;
    public float maxLength;
    public float stretchSpeed;
    public float dragForce_Player;
    public float dragMinAngle_Player;
}
