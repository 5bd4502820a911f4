using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shine over one UI element: its shine object is shown while it runs.
/// </summary>
public class ShineEffect : MonoBehaviour
{
    public GameObject shine;

    public void startShine()
    {
        shine.SetActive(true);
    }

    public void stopShine()
    {
        shine.SetActive(false);
    }
}
