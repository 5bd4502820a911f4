/*
 * Turns pressing an upgrade button into repeated purchases. A press marks the button's Image as
 * the pressed upgrade and buys once through UIUpdateBehavior.ChangeUpdate. While the button stays
 * held, Update buys again every quarter second, and releasing it resets the timer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OtherUpdateBehavior : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Animator moneyAnimator;
    public bool pressed;
    public float time;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        GameManager.GM.pressedUpgradeButton = GetComponent<Image>();
        GetComponent<UIUpdateBehavior>().ChangeUpdate();
    }

    public void BoostWorkers()
    {
        WorkerMachineryBehavior machinery = GetComponent<WorkerMachineryBehavior>();
        for(int i = 0; i < machinery.workers.Count; i++)
        {
            machinery.workers[i].GetComponent<WorkerBehavior>().UpSpeed();
        }
    }

    void Update()
    {
        if(pressed)
        {
            time += Time.deltaTime;
            // Holding for one second gives four more purchases after the first one.
            if(time >= 0.25f)
            {
                GetComponent<UIUpdateBehavior>().ChangeUpdate();
                time = 0;
            }
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
        time = 0;
    }
}
