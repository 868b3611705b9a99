/*
 * Base for obstacles; Init and Exit are empty hooks that subclasses override.
 */
using UnityEngine;

public class Baddie : MonoBehaviour
{
    public Transform erasePoint;

    public virtual void Init()
    {

    }

    public virtual void Exit()
    {

    }
}
