/*
 * Sets the speed of every box now under the shared lift to 200. Boxes spawned later keep their own
 * speed.
 */
using UnityEngine;

public class VerticalAccelerationClick : MonoBehaviour
{
    public void UpSpeedBoxes()
    {
        foreach(Transform box in GameManager.GM.liftForAllBoxes)
        {
            box.GetComponent<WorkerBehavior>().speed = 200f;
        }        
    }
}
