/*
 * Runs a robot round in which the player solves additions or subtractions of a three-digit and a
 * two-digit number, with no carry or borrow in the tens or units, by typing the result on a number
 * pad. Each right answer reveals a bullet. DoStart builds each problem into the sprite sequences,
 * and SetNumbers fills the answer right to left and hands off to CheckResult. CheckResult either
 * resets for the next problem or, once the last bullet is earned, hides the pad and starts the
 * robot. The robot then hops between bottom positions through RobotPositions and RobotMove until
 * six hits in RobotKill win the game; wrong answers cost lives.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CalculMatematic : MainGameScript
{
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip pockFX;
    
    public LifeHUD lifes;

    /// <summary>
    /// Key colliders; a key's index in this array is the digit it enters.
    /// </summary>
    public GameObject[] NumPadColider;
    public GameObject frame; 

    public ObjectSequence operators;
    public GameObject numPad;
    public GameObject operationBoxLeft;
    public GameObject operationBoxRight;
    /// <summary>
    /// Revealed one per right answer at buletIndex, and removed one per robot hit from index 5
    /// downward.
    /// </summary>
    public GameObject[] Bullets;

    public GameObject Robot;
    public GameObject[] RobotBottomPosition;

    Randomizer fIndex = new Randomizer(100, 999, false);
    Randomizer sIndex = new Randomizer(10, 99, false);
    Randomizer operatorIndex = new Randomizer(0, 1, false);

    /// <summary>
    /// Digit sequences of the operand boxes, most significant first; re-read on each DoStart.
    /// </summary>
    private ObjectSequence[] firstNumberIndex;
    private ObjectSequence[] SecondNumberIndex;
    public ObjectSequence ResultNumberUnitati;
    public ObjectSequence ResultNumbersZeci;
    public ObjectSequence ResultNumbersSute;
    /// <summary>
    /// BackWell placeholders and NumbersResult digits are both ordered hundreds, tens, units; a
    /// placeholder hides when its digit is entered.
    /// </summary>
    public GameObject[] BackWell;
    public GameObject[] NumbersResult;

    public GameObject PunchSpikyFX;

    int firstIndex, SecondIndex;
    int FirstCifra, SecondCifra;
    int BoxResult;
    int resultat;
    /// <summary>
    /// Starts at -1 so the first right answer reveals Bullets[0]; the robot appears when it reaches
    /// the last bullet.
    /// </summary>
    public int buletIndex = -1;

    /// <summary>
    /// Answer slots still empty; SetNumbers fills units, then tens, then hundreds.
    /// </summary>
    bool unitati_active = true;
    bool zeci_active = true;
    bool sute_Active = true;

    int robotIndex;
    Randomizer robotPosIndex;
    public GameObject RobotLife;
    /// <summary>
    /// Next bullet RobotKill removes; counting down from 5 takes six hits to pass 0.
    /// </summary>
    int buletOut = 5;
    /// <summary>
    /// About one sixth, so six hits add about 1 to RobotLife's x scale.
    /// </summary>
    float robotLifeStep = 0.16666667F;
	public GameObject OperationObject;

    /// <summary>
    /// Cleared when the robot is defeated, which stops RobotPositions from restarting the hop loop.
    /// </summary>
    bool IsMoving = true;
    bool canClick = true;

    SoundClip clickFXClip, goodFXClip, badFXClip, pockFXClip;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        clickFXClip = SoundManager.getInstance().addSound(clickFX, "SFX");
        goodFXClip = SoundManager.getInstance().addSound(goodFX, "SFX");
        badFXClip = SoundManager.getInstance().addSound(badFX, "SFX");
        pockFXClip = SoundManager.getInstance().addSound(pockFX, "SFX");

        robotPosIndex = new Randomizer(0, 6, false);
        DoStart();
        foreach (var item in NumPadColider)
        {
            item.AddComponent<MouseEventSystem>().MouseEvent += SetNumbers;
        }

        Robot.AddComponent<MouseEventSystem>().MouseEvent += RobotKill;

        for (int i = 0; i < Bullets.Length; i++)
        {
            Bullets[i].SetActive(false);
        }
        Robot.SetActive(false);
    }

    /// <summary>
    /// Clears the typed answer, picks + or - through the operators sequence (child 0 is addition),
    /// labels the pad keys 0, 1, 2 and so on in child order, then draws operands until they fit.
    /// </summary>
    void DoStart()
    {
        for (int i = 0; i < NumbersResult.Length; i++)
        {
            NumbersResult[i].SetActive(false);
        }

        if (!operatorIndex.randomRule.hasNumbersLeft())
        {
            operatorIndex.randomRule.Reset();
        }

        int opIndex = operatorIndex.getRandom(false);
        operators.setCurrentChildIndex(opIndex);

        firstNumberIndex = operationBoxLeft.GetComponentsInChildren<ObjectSequence>();
        SecondNumberIndex = operationBoxRight.GetComponentsInChildren<ObjectSequence>();

        int digit = 0;
        foreach (var item in numPad.GetComponentsInChildren<ObjectSequence>())
        {
            item.setCurrentChildIndex(digit);
            digit += 1;
        }


        bool success = false;


        // Rejects results outside 100–999 and any tens or units column that would carry or borrow;
        // firstNumberIndex[1] and [2] are the first operand's tens and units, SecondNumberIndex[0]
        // and [1] the second's. Example: 452-37 is rejected for 2<7, while 452+37=489 is kept.
        while (!success) {
            success = true;
            firstIndex = GetFirstNumber();
            SecondIndex = GetSecondNumber();
            resultat = operators.CurrentChildIndex == 0 ? firstIndex + SecondIndex : firstIndex - SecondIndex;

            if (resultat < 100 || resultat > 999) {
                success = false;
            } else
            {
                int fnc1 = (int)firstNumberIndex[1].CurrentChildIndex;
                int fnc2 = (int)firstNumberIndex[2].CurrentChildIndex;
                int snc1 = (int)SecondNumberIndex[0].CurrentChildIndex;
                int snc2 = (int)SecondNumberIndex[1].CurrentChildIndex;

                if (operators.CurrentChildIndex == 0)
                {
                    if(fnc1 + snc1 >= 10 || fnc2 + snc2 >= 10)
                    {
                        success = false;
                    }
                } else
                {
                    if (fnc1 < snc1 || fnc2 < snc2)
                    {
                        success = false;
                    }
                }
            }
        }

        string op = operators.CurrentChildIndex == 0 ? "+" : "-";
        Debug.Log(firstIndex + op + SecondIndex + "=" + resultat);
    }

    /// <summary>
    /// When all three slots are shown, the value is assembled, e.g. hundreds 4, tens 8, units 9
    /// give 489, and the keys are disabled. CheckResult starts before buletIndex changes here, but
    /// reads it only after its 1 s wait.
    /// </summary>
    void SetNumbers(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK)
        {
            int colideIndex = System.Array.IndexOf(NumPadColider, target);
            if (unitati_active)
            {
                NumbersResult[2].SetActive(true);
                ResultNumberUnitati.setCurrentChildIndex(colideIndex);
                BackWell[2].SetActive(false);
                unitati_active = false;
            }
            else if (zeci_active)
            {
                NumbersResult[1].SetActive(true);
                ResultNumbersZeci.setCurrentChildIndex(colideIndex);
                BackWell[1].SetActive(false);
                zeci_active = false;
            }
            else if (sute_Active)
            {
                NumbersResult[0].SetActive(true);
                ResultNumbersSute.setCurrentChildIndex(colideIndex);
                BackWell[0].SetActive(false);
                sute_Active = false;
            }

            if (NumbersResult[0].activeSelf && NumbersResult[1].activeSelf && NumbersResult[2].activeSelf)
            {
                uint UnitatiNumber = ResultNumberUnitati.CurrentChildIndex;
                int ZeciNumber = (int)ResultNumbersZeci.CurrentChildIndex;
                int SuteNumber = (int)ResultNumbersSute.CurrentChildIndex;

                int sute = 100 * SuteNumber;
                int Zeci = 10 * ZeciNumber;
                int unitati = (int)UnitatiNumber;
                BoxResult = sute + Zeci + unitati;

                StartCoroutine(CheckResult());

                foreach (var item in NumPadColider)
                {
                    item.GetComponent<BoxCollider2D>().enabled = false;
                }

                if (resultat == BoxResult)
                {
                    buletIndex++;
                    goodFXClip.Play();
                    Debug.Log("Good Answeer");
                } else
                {
                    if (lifes.decreaseLifes() == 0)
                    {
                        Debug.Log("End game bad!");
                        die(0);

                    } else
                    {
                        badFXClip.Play();
                        Debug.Log("Bad Answeer");
                    }
                   
                }

            }
            else
            {
                clickFXClip.Play();
            }
        }
    }

    /// <summary>
    /// After 1 s, reaching the last bullet clears canClick, starts the robot, hides the operation,
    /// and fades the pad and frame before deactivating them; the keys then stay disabled. While
    /// canClick holds, a right answer resets the slots and keys and builds the next problem. A
    /// wrong one waits another 0.5 s so the wrong digits stay visible, then clears them.
    /// </summary>
    IEnumerator CheckResult()
    {
        yield return new WaitForSeconds(1);
        if (buletIndex >= Bullets.Length - 1)
        {
            canClick = false;
            Robot.SetActive(true);
            RobotPositions();
            RobotMove();
			OperationObject.SetActive (false);
            foreach (var item in numPad.GetComponentsInChildren<SpriteRenderer>())
            {
                item.GetComponent<SpriteRenderer>().DOFade(0, 2F).SetEase(Ease.Linear).OnComplete(() =>
                {
                    numPad.SetActive(false);
                }); ;
            }
            // The final bullet is shown here because the canClick branch below is skipped.
            Bullets[buletIndex].SetActive(true);
            Bullets[buletIndex].GetComponent<SpriteRenderer>().DOFade(1, 1.5F);
            foreach (var item in frame.GetComponentsInChildren<SpriteRenderer>())
            {
                item.GetComponent<SpriteRenderer>().DOFade(0, 2F).SetEase(Ease.Linear).OnComplete(() =>
                {
                    frame.SetActive(false);
                });
            }
        }
        else
        {
            Debug.Log("NOT activating robot because:" + buletIndex + "<" + (Bullets.Length - 1));
        }
        if (canClick)
        {
            if (resultat == BoxResult)
            {
                Debug.Log("Good Answeer");
                foreach (var item in NumPadColider)
                {
                    item.GetComponent<BoxCollider2D>().enabled = true;
                }
                for (int i = 0; i < BackWell.Length; i++)
                {
                    BackWell[i].SetActive(true);
                }
                unitati_active = true;
                zeci_active = true;
                sute_Active = true;
                Invoke("DoStart", 0F);

                Bullets[buletIndex].SetActive(true);
                Bullets[buletIndex].GetComponent<SpriteRenderer>().DOFade(1, 1.5F);
            }

            else
            {
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < BackWell.Length; i++)
                {
                    BackWell[i].SetActive(true);
                }
                for (int i = 0; i < NumbersResult.Length; i++)
                {
                    NumbersResult[i].SetActive(false);
                }
                unitati_active = true;
                zeci_active = true;
                sute_Active = true;
                foreach (var item in NumPadColider)
                {
                    item.GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Draws from the 100–999 randomizer, resetting it when exhausted, writes each digit into the
    /// left box's matching sequence and also stores the value in firstIndex.
    /// </summary>
    public int GetFirstNumber()
    {
        if (!fIndex.randomRule.hasNumbersLeft())
        {
            fIndex.randomRule.Reset();
        }
        firstIndex = fIndex.getRandom(false);
        string s = firstIndex.ToString();
        char[] fNrArray = s.ToCharArray();
        for (int i = 0; i < s.Length; i++)
        {
            FirstCifra = int.Parse(fNrArray[i].ToString());
            firstNumberIndex[i].setCurrentChildIndex(FirstCifra);
        }
        return firstIndex;
    }

    /// <summary>
    /// Same as GetFirstNumber for the two-digit operand and the right box.
    /// </summary>
    public int GetSecondNumber()
    {
        if (!sIndex.randomRule.hasNumbersLeft())
        {
            sIndex.randomRule.Reset();
        }
        SecondIndex = sIndex.getRandom(false);
        string s = SecondIndex.ToString();
        char[] sNrArray = s.ToCharArray();
        for (int i = 0; i < s.Length; i++)
        {
            SecondCifra = int.Parse(sNrArray[i].ToString());
            SecondNumberIndex[i].setCurrentChildIndex(SecondCifra);
        }
        return SecondIndex;
    }

    /// <summary>
    /// Teleports the robot to a random bottom position and starts another hop; RobotMove calls back
    /// here when a hop ends, so the loop runs until IsMoving is cleared.
    /// </summary>
    public void RobotPositions()
    {
        if (IsMoving)
        {
            if (!robotPosIndex.randomRule.hasNumbersLeft())
            {
                robotPosIndex.randomRule.Reset();
            }
            robotIndex = robotPosIndex.getRandom(false);
            Robot.transform.position = RobotBottomPosition[robotIndex].transform.position;
            RobotMove();
        }
    }

    public void RobotMove()
    {
        // Killing running tweens keeps a single hop chain, since CheckResult calls RobotPositions
        // and then RobotMove directly.
        Robot.transform.DOKill();
        Robot.transform.DOMove(new Vector2(Robot.transform.position.x, 1), 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            Robot.transform.DOMove(RobotBottomPosition[robotIndex].transform.position, 1).OnComplete(RobotPositions);
        });
    }

    /// <summary>
    /// Each click grows the life bar, spawns a hit effect and hides the next bullet; once buletOut
    /// drops below 0 the collider is disabled, the tweens stopped and the game ends as won.
    /// </summary>
    void RobotKill(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK)
        {
            pockFXClip.Play();
            RobotLife.transform.localScale += new Vector3(robotLifeStep, 0);
            Instantiate(PunchSpikyFX, Robot.transform.position, Quaternion.identity);
            Bullets[buletOut].SetActive(false);
            buletOut--;
            if (buletOut < 0)
            {
                Debug.Log("END GAME,  GOOD");
                Robot.GetComponent<PolygonCollider2D>().enabled = false;
                Robot.transform.DOKill();
                IsMoving = false;
                Robot.transform.position = Vector3.zero;
                die(1);
            }
        }
    }
}
