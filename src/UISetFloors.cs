using UnityEngine;
using UnityEngine.UI;

public class UISetFloors : MonoBehaviour
{
    public static UISetFloors UIF;

    /// <summary>
    /// Shows the open floors and the next one to buy; the floors above it are hidden.
    /// </summary>
    public void ChangeUIFloors()
    {
        for (int i = 0; i < GameManager.GM.rootFloors.childCount; i++)
        {
            GameManager.GM.rootFloors.GetChild(i).gameObject.SetActive(i <= GameManager.GM.openFloors);
        }
    }
}
