using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies the drone's box from one random point to the next within ±flightArea.
/// </summary>
public class MoveBoxWings : MonoBehaviour
{
    public Vector2 flightArea;
    public float speed = 300;
    private Vector2 target;

    void Update()
    {
        transform.localPosition = Vector2.MoveTowards(transform.localPosition, target, Time.deltaTime * speed);
        // MoveTowards lands exactly on the target, so arrival is an equality.
        if ((Vector2)transform.localPosition == target)
        {
            target = new Vector2(Random.Range(-flightArea.x, flightArea.x), Random.Range(-flightArea.y, flightArea.y));
        }
    }
}
