/*
 * On start, shows this object's upgrade level, counted from one, in the Text of its second child.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInicializationOneUpdate : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.GetChild(1).GetComponent<Text>().text = "LVL " + (UpdateData.updates[this.name].currentUpdate + 1);
        
    }
}
