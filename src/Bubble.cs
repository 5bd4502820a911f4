/*
 * On each left click or tap, plays a particle burst at the pointer and speeds up every worker of
 * every machinery in SaveManager whose screen position lies inside a square around that point. It
 * vibrates and plays a sound once per click if any worker is hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public ParticleSystem particle;
    float sizeArea;
    void Start()
    {
        // Half-width of the hit square in pixels: on a 1080 px wide screen it is 86.4, giving a
        // square about 173 px across.
        sizeArea = Screen.width * 0.08f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            // ScreenToWorldPoint needs a depth; 10 places the burst 10 units in front of the
            // camera.
            mousePos.z = 10;
            particle.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
            // The square's centre sits 26 pixels below the pointer.
            Vector2 posBubble = Camera.main.WorldToScreenPoint(particle.transform.position) - Vector3.up * 26;
            particle.Play();

            int soundCounter = 0;

            for (int j = 0; j < SaveManager.SM.workersMachinery.Count; j++)
            {
                List<Transform> workers = SaveManager.SM.workersMachinery[j].GetComponent<WorkerMachineryBehavior>().workers;
 
                for (int i = 0; i < workers.Count; i++)
                {
                    Vector2 posWorker = Camera.main.WorldToScreenPoint(workers[i].position);
                    if (posWorker.x > posBubble.x - sizeArea && posWorker.x < posBubble.x + sizeArea && posWorker.y > posBubble.y - sizeArea && posWorker.y < posBubble.y + sizeArea)
                    {

                        // Feedback fires on the first worker hit only; later hits in the same
                        // click just speed up.
                        if (soundCounter == 0)
                        {
                            soundCounter = 1;
                            VibrationsManager.Instance.Vibrate(VibrateType.Medium);
                            SoundManager.Instance.PlaySound(Sounds.AccelerationWorkers);
                        }

                        workers[i].GetComponent<WorkerBehavior>().UpSpeed();
                    }
                }
            }

            soundCounter = 0;
        }
    }
}
