/*
 * Makes an object pulse in scale: after an optional delay, each cycle waits, then over 20 fixed
 * updates grows and shrinks the x and y scale twice, the second swell slightly larger. The
 * coroutine is started by name on re-enable and stopped by name on disable.
 */
using UnityEngine;
using System.Collections;

public class PulseMono : MonoBehaviour {
    
    public float delay;

    public float strength = 1f;
    public float repeatRate = 1f;
    public Vector2 randomTiming = new Vector2(1f, 4f);

    private GameObject go;
    private bool _areButtonsMoving = false;
    private bool hasStarted = false;
    
    void Awake()
    {
        go = gameObject;
    }

    void OnEnable()
    {
        // The first enable only sets hasStarted, so pulsing begins with the next enable after
        // that.
        if(hasStarted)
        {
            StartCoroutine("PulseCo");
        }

        hasStarted = true;
    }

    void OnDisable()
    {
        StopCoroutine("PulseCo");
    }

    IEnumerator PulseCo()
    {
        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        _areButtonsMoving = true;

        int peakValue = 0;

        // With strength 1, five steps of 0.01 take the scale to 1.05 and back, then five of 0.011
        // reach 1.055 and back.
        float firstPulseStep = 0.01f * strength;
        float secondPulseStep = 0.011f * strength;

        go.transform.localScale = new Vector3(1f, 1f, 1f);

        // This flag is only ever set true, so the loop runs until the coroutine is stopped.
        while (_areButtonsMoving)
        {
            if (peakValue % 20 == 0)
            {
                peakValue = 0;

                // A positive randomTiming.x picks a random pause between x and y, which takes the
                // place of repeatRate.
                if (randomTiming.x > 0)
                {
                    yield return new WaitForSeconds(Random.Range(randomTiming.x, randomTiming.y));
                }
                else
                {
                    yield return new WaitForSeconds(repeatRate);
                }
            }

            // If go is gone, peakValue does not advance and the loop just yields each fixed
            // update.
            if (go != null)
            {
                if (peakValue < 5)
                {
                    go.transform.localScale += new Vector3(firstPulseStep, firstPulseStep, 0);
                }
                else if (peakValue < 10)
                {
                    go.transform.localScale -= new Vector3(firstPulseStep, firstPulseStep, 0);
                }
                else if (peakValue < 15)
                {
                    go.transform.localScale += new Vector3(secondPulseStep, secondPulseStep, 0);
                }
                else if (peakValue < 20)
                {
                    go.transform.localScale -= new Vector3(secondPulseStep, secondPulseStep, 0);
                }

                peakValue++;
            }

            yield return new WaitForFixedUpdate();
        }
    }
}
