/*
 * Blinks a placeholder for the first empty digit slot. Each frame it checks number[2], then
 * number[1], then number[0], and switches the backWell object with the same index as the first
 * inactive one between shown and hidden. The invisible flag, the change flag and both timers are
 * shared across all three slots, so when one slot fills, the next one continues the blink from the
 * same point. Once all three number objects are active, nothing runs and the placeholders keep
 * their last state.
 */
using UnityEngine;

public class TranformObject : MonoBehaviour
{
    public GameObject[] backWell;
    public bool invisible = false;
    bool change = false;
    public float timeBetweenDisappears;
    float timeBetweenDisappearsStore = 0;

    public float disappearTime;
    float disappearTimeStore = 0;
    BirdsSelection lastValue;

    public GameObject[] number;





    void Start()
    {
        // change starts true, so the first Update shows the placeholder immediately instead of
        // waiting a full period.
        change = true;
        // The inspector values are stored so each countdown can restart from them.
        timeBetweenDisappearsStore = timeBetweenDisappears;
        disappearTimeStore = disappearTime;

    }

    void Update()
    {



        // Only one slot is driven per frame, and slot 2 comes first. Both number and backWell need
        // at least three elements.
        if (number[2].activeSelf == false)
        {

            Unitati();
        }
        else
        if (number[1].activeSelf == false)
        {
            Zeci();
        }
        else
        if (number[0].activeSelf == false)
        {
            Sute();
        }



    }

    public void Unitati()
    {
        if (invisible)
        {
            // invisible true means the placeholder is currently shown. For example, with
            // timeBetweenDisappears 1 and disappearTime 0.5, it stays shown for about 1 s, then
            // hidden for about 0.5 s, and repeats; with both at zero it flips every frame.
            if (timeBetweenDisappears <= 0)
            {
                change = true;
                timeBetweenDisappears = timeBetweenDisappearsStore;
            }
            timeBetweenDisappears -= Time.deltaTime;

            if (change)
            {
                backWell[2].SetActive(false);
                invisible = false;
                change = false;
                
                
            }
        }

        else
        {
            // This countdown continues from its leftover value, so the first hidden period is one
            // frame shorter.
            if (disappearTime <= 0)
            {
                change = true;
                disappearTime = disappearTimeStore;
            }
            disappearTime -= Time.deltaTime;

            if (change)
            {
                backWell[2].SetActive(true);
                invisible = true;
                change = false;
            }

            
        }
    }

    /// <summary>
    /// Same cycle as Unitati, applied to backWell[1].
    /// </summary>
    public void Zeci()
    {
        if (invisible)
        {
            if (timeBetweenDisappears <= 0)
            {
                change = true;
                timeBetweenDisappears = timeBetweenDisappearsStore;
            }
            timeBetweenDisappears -= Time.deltaTime;

            if (change)
            {
                backWell[1].SetActive(false);
                invisible = false;
                change = false;
                
            }
        }
        else
        {
            if (disappearTime <= 0)
            {
                change = true;
                disappearTime = disappearTimeStore;
            }
            disappearTime -= Time.deltaTime;

            if (change)
            {
                backWell[1].SetActive(true);
                invisible = true;
                change = false;
            }


        }
    }

    /// <summary>
    /// Same cycle as Unitati, applied to backWell[0].
    /// </summary>
    public void Sute()
    {
        if (invisible)
        {
            if (timeBetweenDisappears <= 0)
            {
                change = true;
                timeBetweenDisappears = timeBetweenDisappearsStore;
            }
            timeBetweenDisappears -= Time.deltaTime;

            if (change)
            {
                backWell[0].SetActive(false);
                invisible = false;
                change = false;

            }
        }
        else
        {
            if (disappearTime <= 0)
            {
                change = true;
                disappearTime = disappearTimeStore;
            }
            disappearTime -= Time.deltaTime;

            if (change)
            {
                backWell[0].SetActive(true);
                invisible = true;
                change = false;
            }


        }


    }

}
