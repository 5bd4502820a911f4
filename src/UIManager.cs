/*
 * Reports whether any listed panel is active in the hierarchy; an empty array gives false.
 */
using UnityEngine;

public class UIManager : MonoBehaviour 
{
    public GameObject[] Panels;


    public static UIManager In;


    public bool IsAnyPanelOpened()
    {
        for (int i = 0; i < Panels.Length; i++)
            if (Panels[i].activeInHierarchy)
                return true;

        return false;
    }

}
