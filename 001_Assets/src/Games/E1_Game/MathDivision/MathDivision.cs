/*
 * A division drill. A dividend and a divisor are drawn from two randomizers and redrawn until the
 * division has no remainder and the quotient is below 10. Their digits are shown through
 * ObjectSequence children. The player taps a pad, and the pad's position in padColliders is the
 * guessed quotient. A right answer disables the pads, fades out the solved equation and one layer,
 * moves the robot and sets up the next equation. Once five layers are gone, the next right answer
 * calls die(1). A wrong pad costs one life once per pad per equation, and running out calls
 * die(0). eqIndex, resIndex, indexPosition and layerIndex each advance once per solved equation.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using SelbeRio.Common;
using SelbeRio.Interface;
using DG.Tweening;
using SelbeRio.GameUtil;
using UnityEngine;
using Random = UnityEngine.Random;


public class MathDivision : MainGameScript
{
    Randomizer firstIndex = new Randomizer(10, 99, false);
    Randomizer secondIndex = new Randomizer(1, 9, false);

    //sounds
    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifes;

    public GameObject[] FirstNumberEquations;
    public GameObject[] SecondNumberEquations;
    public ObjectSequence[] RezultatIndex;
    ObjectSequence[] FirstNumber;
    ObjectSequence[] secondNumber;
    public GameObject numberPad;
    ObjectSequence[] padIndex;
    ObjectSequence[] operandIndex;
    public GameObject[] padColliders;
    public GameObject[] RezultatNumbers;
    public GameObject[] operand;
    public GameObject[] layers;
    /// <summary>
    /// This starts at -1. A good click increments it before the coroutine's robot move runs a
    /// second later, so the first move targets RobotPosition[0].
    /// </summary>
    int indexPosition = -1;
    public GameObject[] RobotPosition;
    public GameObject Robot;
    public GameObject StrechFX;

    SpriteRenderer[] allOperators;



    int quotient;
    int N1Index;
    int N2Index;
    int FirstCifra;
    int eqIndex;
    int index;
    int resIndex;
    int layerIndex;
    bool CanClick = true;
    List<GameObject> badClicks;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    // Use this for initialization
    void Start()
    {
        //this is method clears all the previous values, this should be put at the beginning
        //of all the games
        SoundManager.reset();

        goodFXClip = SoundManager.getInstance().addSound(goodFX, "SFX");
        badFXClip = SoundManager.getInstance().addSound(badFX, "SFX");


        padIndex = numberPad.GetComponentsInChildren<ObjectSequence>();

        // Pad sequences are set to 0, 1, 2… in child order. setValue reads the guess from the
        // padColliders order, so the two orders must match.
        foreach (ObjectSequence go in padIndex)
        {
            go.setCurrentChildIndex(index++);

        }

        foreach (GameObject pad in padColliders)
        {
            pad.GetOrAddComponent<MouseEventSystem>().MouseEvent += setValue;
        }

        // eqIndex is still 0 here, so only the first operand stays visible.
        for (int i = 0; i < operand.Length; i++)
        {
            if (i != eqIndex)
            {
                operand[i].SetActive(false);

            }
        }
        for (int i = 0; i < RezultatNumbers.Length; i++)
        {
            RezultatNumbers[i].SetActive(false);
        }


        DoStart();


    }
    public void DoStart()
    {
        badClicks = new List<GameObject>();

        operand[eqIndex].SetActive(true);
        FirstNumber = FirstNumberEquations[eqIndex].GetComponentsInChildren<ObjectSequence>();
        secondNumber = SecondNumberEquations[eqIndex].GetComponentsInChildren<ObjectSequence>();
        operandIndex = operand[eqIndex].GetComponentsInChildren<ObjectSequence>();

        GetFirstNumber();
        GetSecondNumber();
        // 47 / 5 leaves 2 and is redrawn. 72 / 9 = 8 is accepted. 90 / 9 = 10 is redrawn because
        // the quotient must be a single digit.
        int modulo = N1Index % N2Index;
        quotient = N1Index / N2Index;
        while (modulo != 0 || quotient >= 10)
        {
            GetFirstNumber();
            GetSecondNumber();
            modulo = N1Index % N2Index;
            quotient = N1Index / N2Index;
        }
        Debug.Log(N1Index.ToString() + "/" + N2Index.ToString() + "=" + quotient.ToString());
    }

    /// <summary>
    /// The code before the first yield runs inside StartCoroutine, before setValue advances
    /// eqIndex. So the fades hit the equation just solved, while the robot move after the yield
    /// sees the advanced indexPosition.
    /// </summary>
    IEnumerator wait()
    {
        // The check sees layerIndex before this run increments it. At entry value 4, play
        // continues and layerIndex becomes 5.
        if (layerIndex >= 5)
        {
            CanClick = false;
        }
        allOperators = operand[eqIndex].GetComponentsInChildren<SpriteRenderer>();
        Instantiate(StrechFX, RobotPosition[eqIndex].transform.position, Quaternion.identity);
        for (int i = 0; i < operandIndex.Length; i++)
        {
            operandIndex[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);

        }
        RezultatIndex[eqIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        for (int i = 0; i < allOperators.Length; i++)
        {
            allOperators[i].GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);

        }
        layers[layerIndex].GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1f);
        Robot.transform.DOMove(RobotPosition[indexPosition].transform.position, 1f).SetEase(Ease.Linear);
        if (CanClick == true)
        {
            // Invoke runs DoStart by name a second later, with eqIndex already advanced to the
            // next equation.
            Invoke("DoStart", 1);

        }
        layers[layerIndex].SetActive(false);
        layerIndex++;
        yield return new WaitForSeconds(2f);
        // Pads come back three seconds after the right click, once both waits have passed.
        foreach (GameObject pad in padColliders)
            pad.GetComponent<BoxCollider2D>().enabled = true;
    }

    void setValue(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && CanClick)
        {
            // This local shadows the index field. The guessed digit is written into the result
            // slot before it is checked, so wrong guesses show too.
            int index = Array.IndexOf(padColliders, target);
            RezultatIndex[resIndex].setCurrentChildIndex(index);

            if (quotient == index)
            {
                foreach (GameObject pad in padColliders)
                    pad.GetComponent<BoxCollider2D>().enabled = false;
                Debug.Log("Good Click");
                StartCoroutine(wait());
                RezultatNumbers[eqIndex].SetActive(true);
                eqIndex++;
                resIndex++;
                indexPosition++;
                // Coroutine increments have finished by the time the re-enabled pads can be
                // clicked. After five solved equations layerIndex is 5, so the sixth right answer
                // ends the game.
                if (layerIndex >= 5)
                {
                    Debug.Log("END GAME, GOOD");
                    die(1);
                    eqIndex = 0;
                    resIndex = 0;
                    layerIndex = 0;
                    CanClick = false;

                }
                else
                {
                    goodFXClip.Play();
                }

            }
            else
            {
                // DoStart replaces badClicks for each equation, so repeating the same wrong pad
                // costs only one life.
                if (!badClicks.Contains(target))
                {
                    // When decreaseLifes returns 0, the game ends as a loss and the bad sound is
                    // skipped.
                    if (lifes.decreaseLifes() == 0)
                    {
                        die(0);
                        return;
                    }
                    

                    badFXClip.Play();
                    badClicks.Add(target);
                    Debug.Log("Bad Click");
                  
                }
            }

        }
    }
    /// <summary>
    /// The randomizer is reset when exhausted, so draws never run out. Each decimal digit goes to
    /// its own display, so 72 sets FirstNumber[0] to 7 and FirstNumber[1] to 2. FirstNumber must
    /// have at least as many entries as the number has digits.
    /// </summary>
    public int GetFirstNumber()
    {
        if (!firstIndex.randomRule.hasNumbersLeft())
        {
            firstIndex.randomRule.Reset();
        }

        N1Index = firstIndex.getRandom(false);

        string n = N1Index.ToString();
        char[] cifre = n.ToCharArray();

        for (int i = 0; i < n.Length; i++)
        {

            FirstCifra = int.Parse(cifre[i].ToString());
            FirstNumber[i].setCurrentChildIndex(FirstCifra);

        }
        return N1Index;
    }
    /// <summary>
    /// Same digit-by-digit display as GetFirstNumber, using the divisor randomizer and the
    /// secondNumber displays.
    /// </summary>
    public int GetSecondNumber()
    {
        if (!secondIndex.randomRule.hasNumbersLeft())
        {
            secondIndex.randomRule.Reset();
        }
        N2Index = secondIndex.getRandom(false);

        string n = N2Index.ToString();
        char[] cifre = n.ToCharArray();

        for (int i = 0; i < n.Length; i++)
        {

            FirstCifra = int.Parse(cifre[i].ToString());
            secondNumber[i].setCurrentChildIndex(FirstCifra);

        }
        return N2Index;
    }


}
