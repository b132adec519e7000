/*
 * Runs a division quiz answered on a numeric keypad. DoStart draws a dividend from the 10–99
 * randomizer and a divisor from the 1–9 randomizer for each of three layouts, redrawing until the
 * division is exact with a quotient below 10, then randomly shows one layout. In that layout the
 * player supplies the quotient, the divisor, or the dividend's two digits. setNumber checks each
 * press against the values DoStart stored. A right answer fades the layout and GenerateAsNew
 * builds the next round a second later; a wrong one costs a life and an Enabled coroutine clears
 * the entry, ending with die(1) after seven right answers or die(0) at zero lives.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using SelbeRio.Interface;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Audio;
using SelbeRio.Sound;
using DG.Tweening;


public class CosmosMathCalculation : MainGameScript
{
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public LifeHUD lifes;

    public GameObject NumPad;
	/// <summary>
	/// Order matters: setNumber uses a key's index in this array as the pressed digit, so element i
	/// enters digit i.
	/// </summary>
	public GameObject[] padColliders;
    /// <summary>
    /// Its child index selects the visible layout: 0 asks for the quotient, 1 for the divisor, 2
    /// for the dividend's digits.
    /// </summary>
    public ObjectSequence operationsIndex;
    /// <summary>
    /// Tens and units digit displays of the first layout's dividend, filled in the order the
    /// number's string digits are read.
    /// </summary>
    public ObjectSequence[] firstNumberFromFirstOperation;
    public ObjectSequence SecondNumberFromFirstOperation;

    /// <summary>
    /// Tens and units digit displays of the second layout's dividend, filled like the first
    /// layout's.
    /// </summary>
    public ObjectSequence[] FirstNumberFromSecondOperation;
    public ObjectSequence SecondNumberFromThirdOperation;

    public ObjectSequence secondNumberSO;
    public ObjectSequence rezultatfromFO;
    public ObjectSequence rezultatFromSO;
    public ObjectSequence rezultatFromTO;

    /// <summary>
    /// Displays for the tens and units digits the player keys in the third layout; GenerateAsNew
    /// resets both to child 0.
    /// </summary>
    public ObjectSequence firstNumberFromThirdOperation_1;
    public ObjectSequence firstNumberFromThirdOperation_2;
    public SpriteRenderer[] firstOperationSigns;
    public SpriteRenderer[] secondOperationSigns;
    public SpriteRenderer[] thirdOperationSigns;


    /// <summary>
    /// Two containers made visible as the third layout's tens and units digits are entered; DoStart
    /// and Enabled hide them again.
    /// </summary>
    public GameObject[] thirdNumberSetActive;
    public GameObject firstResultFOActive;
    public GameObject secondNumberSOActive;
    public GameObject operationSequence;
    public GameObject operationToFade_1;


    /// <summary>
    /// Draw pools for dividends (10–99), divisors (1–9) and the layout index (0–2); every caller
    /// resets a pool's randomRule once hasNumbersLeft() returns false before drawing.
    /// </summary>
    private Randomizer MultipleNumbersRnd = new Randomizer(10, 99);
    private Randomizer SingleNumberRnd = new Randomizer(1, 9);
    private Randomizer operatorRND = new Randomizer(0, 2);
    private SpriteRenderer[] doFade;
    /// <summary>
    /// Dividends of the first, second and third layouts, set by the three Get methods.
    /// </summary>
    private int NumberIndexFO;
    private int NumberIndexSO;
    private int NumberIndexTO;
    /// <summary>
    /// Quotients of the three layouts; the first is the key the player must press, the other two
    /// are displayed as results.
    /// </summary>
    private int getSumaForFO;
    private int getSumaForSO;
    private int getSumaForTO;
    /// <summary>
    /// Divisor of the second layout, which is the digit the player must press there.
    /// </summary>
    private int NumberIndexSingleSO;
    /// <summary>
    /// Third-layout entry: number_1 holds ten times the first pressed digit, number_2 the second,
    /// and thirdSum their total, compared with NumberIndexTO.
    /// </summary>
    private int number_1, number_2, thirdSum;
    /// <summary>
    /// Count of rounds answered correctly, raised in GenerateAsNew; the game ends once it reaches
    /// 7.
    /// </summary>
    private int EndNumber;
    /// <summary>
    /// Scratch value holding the digit currently being parsed by the Get methods.
    /// </summary>
    private int FirstCifra;

    private SpriteRenderer[] operatorsToFade;
    /// <summary>
    /// True while the third layout waits for its tens digit; set false after that press until
    /// Enabled or GenerateAsNew restores it.
    /// </summary>
    private bool canClick = true;

    private SoundClip clickFXClip, goodFXClip, badFXClip;

    void Start()
    {

        // Clears earlier sounds, then adds the three effects to the SFX group; the returned clips
        // are what setNumber plays.
        SoundManager.reset();
        clickFXClip = SoundManager.getInstance().addSound(clickFX, "SFX");
        goodFXClip = SoundManager.getInstance().addSound(goodFX, "SFX");
        badFXClip = SoundManager.getInstance().addSound(badFX, "SFX");



        // Each keypad ObjectSequence shows the child matching its position among NumPad's
        // descendants, so the pads read 0, 1, 2 and so on in hierarchy order.
        int numberOfChildren = 0;
        foreach(ObjectSequence os in NumPad.GetComponentsInChildren<ObjectSequence>()) {
            os.setCurrentChildIndex(numberOfChildren++);
        }


        foreach (GameObject go in padColliders)
        {
            // Every key routes its mouse events to setNumber, which acts only on MouseDown.
            go.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(setNumber);
        }

        DoStart();
    }
    /// <summary>
    /// Started only after a correct answer. It waits one second, the length of setNumber's
    /// fade-out, then restores full opacity on every layout's sprites, queues DoStart for the next
    /// round and counts the round.
    /// </summary>
    IEnumerator GenerateAsNew()
    {
        yield return new WaitForSeconds(1f);
        firstNumberFromFirstOperation[0].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        firstNumberFromFirstOperation[1].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        SecondNumberFromFirstOperation.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        rezultatfromFO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        firstOperationSigns[0].DOFade(1,0.01f).SetEase(Ease.Linear);
        firstOperationSigns[1].DOFade(1,0.01f).SetEase(Ease.Linear);


        FirstNumberFromSecondOperation[0].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        FirstNumberFromSecondOperation[1].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        secondNumberSO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        rezultatFromSO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        secondOperationSigns[0].DOFade(1,0.01f).SetEase(Ease.Linear);
        secondOperationSigns[1].DOFade(1,0.01f).SetEase(Ease.Linear);


        firstNumberFromThirdOperation_1.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        firstNumberFromThirdOperation_2.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        SecondNumberFromThirdOperation.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        rezultatFromTO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.01f).SetEase(Ease.Linear);
        thirdOperationSigns[0].DOFade(1,0.01f).SetEase(Ease.Linear);
        thirdOperationSigns[1].DOFade(1,0.01f).SetEase(Ease.Linear);

        this.Invoke("DoStart", 0f);
        // Only this coroutine increments EndNumber, so it counts right answers, not attempts.
        EndNumber += 1;

        // Returns the player-entered displays to child 0 for the new round.
        rezultatfromFO.setCurrentChildIndex(0);
        secondNumberSO.setCurrentChildIndex(0);
        firstNumberFromThirdOperation_1.setCurrentChildIndex(0);
        firstNumberFromThirdOperation_2.setCurrentChildIndex(0);


        canClick = true;

        // After the seventh correct round EndGame runs; DoStart was already queued, but EndGame
        // hides the layouts and keypad.
        if (EndNumber >= 7) 
        {
           EndGame();
        }

         // Keys come back here because setNumber disabled them when it accepted the answer.
         foreach (GameObject go in padColliders)
        {
            go.GetComponent<CircleCollider2D>().enabled = true;
        }
     }

    /// <summary>
    /// Hides the layouts and keypad, turns every key collider off and reports success through
    /// die(1).
    /// </summary>
    public void EndGame()
    {
        operationSequence.SetActive(false);
        NumPad.SetActive(false);
         foreach(GameObject go in padColliders)
            {
                go.GetComponent<CircleCollider2D>().enabled = false;
            }

             Debug.Log("END GAME, GOOD");
             die(1);
    }
    /// <summary>
    /// Builds one round: the three Get methods draw fresh dividends, entry and result containers
    /// are hidden, a layout is chosen, and each layout's loop redraws dividend and divisor together
    /// until the division is exact and the quotient is below 10.
    /// </summary>
    public void DoStart()
    {

        // All three dividends are drawn every round, although only the layout picked below is
        // shown.
        GetFirstNumberFromFirstOperation();
        GetSecondNumberFromSecondOperation();
        getNumberFromThirdOperation();

        firstResultFOActive.SetActive(false);
        secondNumberSOActive.SetActive(false);

        for (int i = 0; i < thirdNumberSetActive.Length; i++)
        {
            thirdNumberSetActive[i].SetActive(false);
        }


        if (!operatorRND.randomRule.hasNumbersLeft())
            operatorRND.randomRule.Reset();

        // Picks the visible layout; the pool is refilled first so a round can always draw an
        // index.
        int randomOperator = operatorRND.getRandom();

        operationsIndex.setCurrentChildIndex(randomOperator);
        if (!SingleNumberRnd.randomRule.hasNumbersLeft())
        {
            SingleNumberRnd.randomRule.Reset();
        }

        //generate second operation
        NumberIndexSingleSO = SingleNumberRnd.getRandom();
        // Example: 56 with divisor 7 leaves remainder 0 and quotient 8, which is accepted; with
        // divisor 3 the remainder is 2, so both numbers are drawn again.
        int remaindForSO = NumberIndexSO % NumberIndexSingleSO;
        getSumaForSO = NumberIndexSO / NumberIndexSingleSO;
        while (remaindForSO != 0 || getSumaForSO >= 10)
        {
            GetSecondNumberFromSecondOperation();
            if (!SingleNumberRnd.randomRule.hasNumbersLeft())
            {
                SingleNumberRnd.randomRule.Reset();
            }
            NumberIndexSingleSO = SingleNumberRnd.getRandom();
            remaindForSO = NumberIndexSO % NumberIndexSingleSO;
            getSumaForSO = NumberIndexSO / NumberIndexSingleSO;
        }
        // Only the quotient is shown; the divisor stays hidden as the digit the player must press.
        rezultatFromSO.setCurrentChildIndex(getSumaForSO);


        //generate first operation
        if (!SingleNumberRnd.randomRule.hasNumbersLeft())
        {
            SingleNumberRnd.randomRule.Reset();
        }
        int randomSingleNumberFromFO = SingleNumberRnd.getRandom();
        // The divisor display is set again after each redraw, so the shown value always matches
        // the one used for the division.
        SecondNumberFromFirstOperation.setCurrentChildIndex(randomSingleNumberFromFO);

        if (!SingleNumberRnd.randomRule.hasNumbersLeft())
        {
            SingleNumberRnd.randomRule.Reset();
        }
        // Example: 72 with divisor 8 leaves remainder 0 and quotient 9, which becomes the expected
        // key press; the result display stays hidden until a key is pressed.
        int remaindFromFO = NumberIndexFO % randomSingleNumberFromFO;
        getSumaForFO = NumberIndexFO / randomSingleNumberFromFO;

        while (remaindFromFO != 0 || getSumaForFO >= 10)
        {
            GetFirstNumberFromFirstOperation();
            if (!SingleNumberRnd.randomRule.hasNumbersLeft())
            {
                SingleNumberRnd.randomRule.Reset();
            }
            randomSingleNumberFromFO = SingleNumberRnd.getRandom();
            SecondNumberFromFirstOperation.setCurrentChildIndex(randomSingleNumberFromFO);
            remaindFromFO = NumberIndexFO % randomSingleNumberFromFO;
            getSumaForFO = NumberIndexFO / randomSingleNumberFromFO;
        }


        //generate third operation
        if (!SingleNumberRnd.randomRule.hasNumbersLeft())
        {
            SingleNumberRnd.randomRule.Reset();
        }
        int randomSingleNumberFromTO = SingleNumberRnd.getRandom();
        SecondNumberFromThirdOperation.setCurrentChildIndex(randomSingleNumberFromTO);
        int remaindFromTO = NumberIndexTO % randomSingleNumberFromTO;
        getSumaForTO = NumberIndexTO / randomSingleNumberFromTO;

        // Example: 63 with divisor 9 passes with quotient 7, so the player must then key 6 and 3.
        while (remaindFromTO != 0 || getSumaForTO >= 10)
        {
            getNumberFromThirdOperation();
            if (!SingleNumberRnd.randomRule.hasNumbersLeft())
            {
                SingleNumberRnd.randomRule.Reset();
            }
            randomSingleNumberFromTO = SingleNumberRnd.getRandom();
            SecondNumberFromThirdOperation.setCurrentChildIndex(randomSingleNumberFromTO);
            remaindFromTO = NumberIndexTO % randomSingleNumberFromTO;
            getSumaForTO = NumberIndexTO / randomSingleNumberFromTO;
        }
        // The third layout shows divisor and quotient; the dividend is what the player enters.
        rezultatFromTO.setCurrentChildIndex(getSumaForTO);


    }

	/// <summary>
	/// Handles a press for the visible layout. Right answers start GenerateAsNew and fade the
	/// layout out over one second. Wrong ones take a life, calling die(0) and returning when none
	/// remain, otherwise starting an Enabled coroutine that clears the entry. Either way the keys
	/// are disabled until a coroutine turns them back on.
	/// </summary>
	private void setNumber(GameObject target, MouseEventType type) {
	    if (type == MouseEventType.MouseDown) {
            int clickedNumber = Array.IndexOf(padColliders, target);


            // These layout checks are separate ifs, yet only one matches per press, because
            // operationsIndex changes only when DoStart runs later from GenerateAsNew.
            if (operationsIndex.CurrentChildIndex == 0)
            {
                if (getSumaForFO == clickedNumber)
                {
                    Debug.Log("Good Click");
                    goodFXClip.Play();

                    // The pressed digit is put in the result slot before the fade, so the accepted
                    // answer is visible while it fades.
                    rezultatfromFO.setCurrentChildIndex(clickedNumber);
                    firstResultFOActive.SetActive(true);
                    StartCoroutine(GenerateAsNew());

                    // Keys stay off until GenerateAsNew re-enables them after its one-second wait.
                    foreach(GameObject go in padColliders)
                    {
                        go.GetComponent<CircleCollider2D>().enabled = false;
                    }

                    firstNumberFromFirstOperation[0].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    firstNumberFromFirstOperation[1].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    SecondNumberFromFirstOperation.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    rezultatfromFO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    firstOperationSigns[0].DOFade(0,1f).SetEase(Ease.Linear);
                    firstOperationSigns[1].DOFade(0,1f).SetEase(Ease.Linear);

                }

                else
                {
                    // The wrong digit is shown as well; Enabled_3 hides it again after a second.
                    rezultatfromFO.setCurrentChildIndex(clickedNumber);
                    firstResultFOActive.SetActive(true);
                    Debug.Log("Bad Click");
                    badFXClip.Play();
                    if(lifes.decreaseLifes()==0){
                        die(0);
                        return;
                    }


                    StartCoroutine(Enabled_3());

                    foreach(GameObject go in padColliders)
                    {
                        go.GetComponent<CircleCollider2D>().enabled = false;
                    }
                }
            }


            //SECOND OPERATION-------------

            if (operationsIndex.CurrentChildIndex == 1)
            {
                // Here the answer is the hidden divisor rather than a quotient.
                if (NumberIndexSingleSO == clickedNumber)
                {
                    goodFXClip.Play();
                    Debug.Log("Good Click");
                    secondNumberSOActive.SetActive(true);

                    //setez pe good number
                    secondNumberSO.setCurrentChildIndex(clickedNumber);
                    StartCoroutine(GenerateAsNew());

                    foreach (GameObject go in padColliders)
                    {
                        go.GetComponent<CircleCollider2D>().enabled = false;
                    }

                    FirstNumberFromSecondOperation[0].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    FirstNumberFromSecondOperation[1].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    secondNumberSO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    rezultatFromSO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                    secondOperationSigns[0].DOFade(0,1f).SetEase(Ease.Linear);
                    secondOperationSigns[1].DOFade(0, 1f).SetEase(Ease.Linear);
                }
                else
                {
                    secondNumberSOActive.SetActive(true);
                    secondNumberSO.setCurrentChildIndex(clickedNumber);
                    badFXClip.Play();
                    Debug.Log("Bad Click");
                    if(lifes.decreaseLifes()==0){
                        die(0);
                        return;
                    }



                    StartCoroutine(Enabled_2());
                    foreach (GameObject go in padColliders)
                    {
                        go.GetComponent<CircleCollider2D>().enabled = false;
                    }
                }
            }

            //THIRD OPERATION---------
            if (operationsIndex.CurrentChildIndex == 2)
            {
                // This layout takes two presses: the first stores the tens digit and clears
                // canClick, the second completes the number and checks it.
                if (canClick)
                {
                    clickFXClip.Play();
                    firstNumberFromThirdOperation_1.setCurrentChildIndex(clickedNumber);
                    // Tens value, e.g. pressing 6 gives 60.
                    number_1 = 10 * (int)firstNumberFromThirdOperation_1.CurrentChildIndex;
                    thirdNumberSetActive[0].SetActive(true);
                    canClick = false;
                }
                else
                {
                    firstNumberFromThirdOperation_2.setCurrentChildIndex(clickedNumber);
                    number_2 = (int)firstNumberFromThirdOperation_2.CurrentChildIndex;
                    thirdNumberSetActive[1].SetActive(true);

                    // Example: pressing 6 then 3 gives 60 + 3 = 63, compared with the dividend
                    // NumberIndexTO.
                    thirdSum = number_1 + number_2;
                    if (thirdSum == NumberIndexTO)
                    {
                        Debug.Log("Good Click");
                        goodFXClip.Play();
                        StartCoroutine(GenerateAsNew());
                        foreach (GameObject go in padColliders)
                        {
                            go.GetComponent<CircleCollider2D>().enabled = false;
                        }

                        firstNumberFromThirdOperation_1.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                        firstNumberFromThirdOperation_2.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                        SecondNumberFromThirdOperation.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                        rezultatFromTO.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1f).SetEase(Ease.Linear);
                        thirdOperationSigns[0].DOFade(0,1f).SetEase(Ease.Linear);
                        thirdOperationSigns[1].DOFade(0, 1f).SetEase(Ease.Linear);
                    }
                    else
                    {
                        // bad click
                        Debug.Log("Bad Click");
                        // The life is taken before the sound plays, so on the last life die(0)
                        // returns before badFXClip.Play.
                        if(lifes.decreaseLifes()==0){
                            die(0);
                            return;
                        }
                        badFXClip.Play();

                        // Enabled clears both entered digits and restores canClick, so the next
                        // press counts as a tens digit again.
                        StartCoroutine(Enabled());

                        foreach (GameObject go in padColliders)
                        {
                            go.GetComponent<CircleCollider2D>().enabled = false;
                        }
                    }
                }
            }
        

        }
	}

    /// <summary>
    /// Recovery after a wrong third-layout entry: after one second it hides both digit containers,
    /// sets canClick so the next press is a tens digit, and re-enables the keys.
    /// </summary>
    IEnumerator Enabled()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < thirdNumberSetActive.Length; i++)
        {
            thirdNumberSetActive[i].SetActive(false);
        }
         canClick = true;
         foreach (GameObject go in padColliders)
        {
            go.GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Recovery after a wrong second-layout entry: hides the entered divisor after one second and
    /// re-enables the keys.
    /// </summary>
    IEnumerator Enabled_2()
    {
        yield return new WaitForSeconds(1f);
        secondNumberSOActive.SetActive(false);
        foreach (GameObject go in padColliders)
        {
            go.GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Recovery after a wrong first-layout entry: hides the entered quotient after one second and
    /// re-enables the keys.
    /// </summary>
    IEnumerator Enabled_3()
    {
        yield return new WaitForSeconds(1f);
        firstResultFOActive.SetActive(false);
        foreach (GameObject go in padColliders)
        {
            go.GetComponent<CircleCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Draws the first layout's dividend into NumberIndexFO and sets each display in
    /// firstNumberFromFirstOperation to one decimal digit, tens first; e.g. 72 sets element 0 to 7
    /// and element 1 to 2. DoStart ignores the return value and reads the field.
    /// </summary>
    public int GetFirstNumberFromFirstOperation()
    {
         if (!MultipleNumbersRnd.randomRule.hasNumbersLeft())
        {
            MultipleNumbersRnd.randomRule.Reset();
        }
        NumberIndexFO = MultipleNumbersRnd.getRandom();
        string firstNumberString = NumberIndexFO.ToString();
        char[] singleDigitArray = firstNumberString.ToCharArray();
        for (int i = 0; i < firstNumberString.Length; i++)
        {
            FirstCifra = int.Parse(singleDigitArray[i].ToString());
            firstNumberFromFirstOperation[i].setCurrentChildIndex(FirstCifra);
           
        }
        return NumberIndexFO;
    }

    /// <summary>
    /// Works like the first-layout draw but fills NumberIndexSO and the second layout's digit
    /// displays.
    /// </summary>
    public int GetSecondNumberFromSecondOperation()
    {
        if (!MultipleNumbersRnd.randomRule.hasNumbersLeft())
        {
            MultipleNumbersRnd.randomRule.Reset();
        }
        NumberIndexSO = MultipleNumbersRnd.getRandom();
        string secondNumberString = NumberIndexSO.ToString();
        char[] singleDigitArray = secondNumberString.ToCharArray();
        for (int i = 0; i < secondNumberString.Length; i++)
        {
            FirstCifra = int.Parse(singleDigitArray[i].ToString());
            FirstNumberFromSecondOperation[i].setCurrentChildIndex(FirstCifra);
        }
        return NumberIndexSO;
    }

    /// <summary>
    /// Draws the third layout's dividend into NumberIndexTO; its digits are parsed into FirstCifra
    /// but set on no display, as the player keys them in setNumber.
    /// </summary>
    public int getNumberFromThirdOperation()
    {
        if (!MultipleNumbersRnd.randomRule.hasNumbersLeft())
        {
            MultipleNumbersRnd.randomRule.Reset();
        }
        NumberIndexTO = MultipleNumbersRnd.getRandom();
        string numberString = NumberIndexTO.ToString();
        char[] singleDigitArray = numberString.ToCharArray();
        for (int i = 0; i < numberString.Length; i++)
        {
            FirstCifra = int.Parse(singleDigitArray[i].ToString());
        }
        return NumberIndexTO;
    }




}
