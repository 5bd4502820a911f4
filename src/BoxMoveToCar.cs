/*
 * Animates one income popup. Unless rightMoveEnableBox is off, the box image slides 75 units right
 * at a speed scaled by GameManager's tap speed-up; on arrival the car gets a punch-scale and the
 * box hides. ToCarMove then shows the coin and value, plus a multiplier label when a profit boost
 * or the monster booster is active. It floats the whole popup 50 units up, waits 0.4 s, fades
 * every child and destroys the object 0.8 s later. CarBehavior turns rightMoveEnableBox off right
 * after instantiating, before Start reads it, so its coin popup skips the slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoxMoveToCar : MonoBehaviour
{
    public float boxSpeedMove = 1;
    public Text textIncome;
    Vector3 pointUp;
    Vector2 pointRight;
    public Transform box;
    public Image imageCoin;
    public Text textValueCoin, textValueCoinX3;
    public Sprite coinSprite, boxSprite;

    public bool rightMoveEnableBox = true;

    private void Start()
    {
        pointUp = transform.localPosition + Vector3.up * 50;
        pointRight = box.localPosition + Vector3.right * 75;

        if (!rightMoveEnableBox)
        {
            StartCoroutine(ToCarMove());
            box.GetComponent<Image>().enabled = false;
        }
    }

    private void Update()
    {
        if (rightMoveEnableBox)
        {
            box.localPosition = Vector2.MoveTowards(box.localPosition, pointRight, Time.deltaTime * boxSpeedMove * GameManager.GM.speedUpClickCar);
            
            // MoveTowards lands exactly on the target, so exact equality detects arrival; the cast
            // ignores z because pointRight is a Vector2.
            if ((Vector2)box.localPosition == pointRight)
            {
                GameManager.GM.car.DOPunchScale(new Vector3(0, 0.2f, 0), 0.2f);
                rightMoveEnableBox = false;
                box.GetComponent<Image>().enabled = false;
                StartCoroutine(ToCarMove());
            }
        }
    }

    public IEnumerator ToCarMove()
    {
        imageCoin.enabled = true;
        textValueCoin.enabled = true;

        if (GameManager.GM.profitBoost > 1)
        {
            textValueCoinX3.text = "x" + GameManager.GM.profitBoost.ToString();
            textValueCoinX3.enabled = true;
        }

        // This is checked after the profit boost, so when both apply the label reads "x2".
        if (GameManager.GM.UseBoosterMonster)
        {
            textValueCoinX3.text = "x2";
            textValueCoinX3.enabled = true;
        }

        while (transform.localPosition != pointUp)
        {
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, pointUp, Time.deltaTime * boxSpeedMove);
            yield return new WaitForSeconds(0.001f);
        }

        yield return new WaitForSeconds(0.4f);

        Transform[] childs = transform.GetComponentsInChildren<Transform>();
        // Index 0 of GetComponentsInChildren is this object's own Transform, so only children are
        // faded.
        for (int i = 1; i < childs.Length; i++)
        {
            StartCoroutine(Disappearance(childs[i]));
        }

        Invoke("Destroy", 0.8f);
    }

    public IEnumerator Disappearance(Transform transform)
    {
        if (transform.GetComponent<Image>() == null)
        {
            // Children without an Image are left alone if they hold a ParticleSystem and are
            // otherwise treated as Text.
            if (transform.GetComponent<ParticleSystem>() != null)
                yield break;

            Color colorText = transform.GetComponent<Text>().color;
            // Alpha drops by 0.015 per step, about 67 steps from 1 to 0, each waiting at least one
            // frame.
            for (float alfa = 1; alfa > 0; alfa -= 0.015f)
            {
                transform.GetComponent<Text>().color = new Color(colorText.r, colorText.g, colorText.b, alfa);
                yield return new WaitForSeconds(0.001f);
            }

            yield break;
        }

        for (float alfa = 1; alfa > 0; alfa -= 0.015f)
        {
            transform.GetComponent<Image>().color = new Color(1, 1, 1, alfa);
            yield return new WaitForSeconds(0.001f);
        }
    }

    void Destroy()
    {
        // Resolves to Object.Destroy and removes the whole popup; ToCarMove reaches it through
        // Invoke by name.
        Destroy(gameObject);
    }
}
