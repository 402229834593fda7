/*
 * Data only: a colour gradient and an in-use flag.
 */
using UnityEngine;

public class GraspEff : MonoBehaviour
{
    public Gradient colorChange = new Gradient();
    public bool inUse;
}
