/*
 * Base component that keeps the first awakened instance in static In; a later duplicate destroys
 * its component and throws.
 */
using System;
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    public static T In { get; protected set; }

    void Awake()
    {
        if (In && In != this)
        {
            Destroy(this);
            throw new Exception("An instance of this singleton already exists.");
        }
        else
        {
            In = (T)this;
        }
    }
}
