/*
 * Runs a multiplication quiz: each round picks two factors from a four-value window, shows them as
 * digit displays with the product hidden, and the player must click the one object among numbers
 * whose name holds the matching first_second_result triple. Start registers the sounds and click
 * handlers, saves the digit positions and calls putQ. A correct click reveals the product and
 * spawns a particle effect and a fading robot. The effect's done event either restores the shifted
 * digits and calls putQ again or ends with die(1). Wrong clicks cost a life through lifeHUD and
 * end with die(0) when none are left.
 */
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.Events;
using DG.Tweening;
using System.Collections.Generic;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Interface;


public class MultiplyNumbers : MainGameScript
{

    /// <summary>
    /// Number of questions per game; putQ counts asked before drawing, so GoodEffectDone ends the
    /// game once the toAsk-th question is answered. Four factor values give only 10 unordered
    /// pairs, so this must stay at or below 10 for putQ's pair loop to finish.
    /// </summary>
    public int toAsk = 6;

    public LifeHUD lifeHUD;


    public AudioClip goodFX, badFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject badRobotPrefab;


    /// <summary>
    /// Clickable answers; NumberClicked splits each name on '_' into three integers (first factor,
    /// second factor, product), so every name must have that form.
    /// </summary>
    public GameObject[] numbers;


    /// <summary>
    /// Digit displays indexed by place: 0 is units, 1 tens and, for the result, 2 hundreds; putQ
    /// fills them through setCurrentChildIndex.
    /// </summary>
    public ObjectSequence[] firstPartBigNumbers, secondPartBigNumbers, resultPartBigNumbers;


    /// <summary>
    /// Gate for clicks; it is false while the correct answer's effect plays and after the game
    /// ends, and only the end of putQ sets it true again.
    /// </summary>
    public bool canClick;

    private int asked;

    private int firstPartBigNumber, secondPartBigNumber, resultPartBigNumber;

    /// <summary>
    /// Inclusive factor window; max is always min + 3.
    /// </summary>
    private int minNumberToAsk, maxNumberToAsk;


    /// <summary>
    /// Keys of asked pairs as a_b, stored in both orders so 3x4 and 4x3 count as the same question.
    /// </summary>
    private List<string> usedNumbers;

    /// <summary>
    /// Wrong options clicked this round; putQ resets it, so clicking the same wrong option again
    /// costs no further life.
    /// </summary>
    private List<GameObject> alreadyClicked;


    /// <summary>
    /// Saved in Start so GoodEffectDone can undo the per-question nudges applied to the result
    /// digits and the second factor's units digit.
    /// </summary>
    private Vector3 resultInitialPosition0;
    private Vector3 resultInitialPosition1;
    private Vector3 resultInitialPosition2;
    private Vector3 secondNumberInitialPosition;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;


    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");



        foreach (var item in numbers)
        {
            // Every answer object shares this handler, which receives the clicked object as
            // target.
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += NumberClicked;
        }

        // Integer Random.Range excludes its upper bound, so min is 1..7; e.g. 5 makes the window
        // 5..8, and 7 allows factors up to 10 and products up to 100.
        minNumberToAsk = Random.Range(1, 8);
        maxNumberToAsk = minNumberToAsk + 3;
        usedNumbers = new List<string>();

        resultInitialPosition0 = resultPartBigNumbers[0].transform.position;
        resultInitialPosition1 = resultPartBigNumbers[1].transform.position;
        resultInitialPosition2 = resultPartBigNumbers[2].transform.position;
        secondNumberInitialPosition = secondPartBigNumbers[0].transform.position;

        putQ();
    }

    private void NumberClicked(GameObject target, MouseEventType type)
    {
        // Only a mouse-down is handled, and only while clicks are open and on an option not
        // already rejected this round.
        if (type == MouseEventType.MouseDown && canClick && !alreadyClicked.Contains(target))
        {
            string[] aux = target.name.Split('_');
            int firstNumber = int.Parse(aux[0]);
            int secondNumber = int.Parse(aux[1]);
            int resultNumber = int.Parse(aux[2]);

            // All three parts must match; e.g. a name 4_7_28 is correct only when the question is
            // 4 x 7.
            if (firstNumber == firstPartBigNumber && secondNumber == secondPartBigNumber && resultNumber == resultPartBigNumber)
            {
                // Closing clicks here keeps a second click from being scored while the effect
                // runs; putQ reopens them.
                canClick = false;
                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);

                Vector3 fXPos;

                // Reveal the product digits that putQ hid. A single digit is nudged 0.3 left;
                // three digits all move 0.3 right. The effect position shifts with the number's
                // width. GoodEffectDone restores the saved positions.
                if (resultPartBigNumber < 100)
                {
                    if (resultPartBigNumber < 10)
                    {
                        resultPartBigNumbers[0].gameObject.SetActive(true);
                        resultPartBigNumbers[0].transform.position = new Vector3(resultPartBigNumbers[0].transform.position.x - 0.3f, resultPartBigNumbers[0].transform.position.y, 0);

                        fXPos = target.transform.position;
                    }
                    else
                    {
                        resultPartBigNumbers[1].gameObject.SetActive(true);
                        resultPartBigNumbers[0].gameObject.SetActive(true);

                        fXPos = new Vector3(target.transform.position.x + 0.15f, target.transform.position.y, 0);
                    }
                }
                else
                {
                    resultPartBigNumbers[2].gameObject.SetActive(true);
                    resultPartBigNumbers[1].gameObject.SetActive(true);
                    resultPartBigNumbers[0].gameObject.SetActive(true);

                    resultPartBigNumbers[1].transform.position = new Vector3(resultPartBigNumbers[1].transform.position.x + 0.3f, resultPartBigNumbers[1].transform.position.y, 0);
                    resultPartBigNumbers[0].transform.position = new Vector3(resultPartBigNumbers[0].transform.position.x + 0.3f, resultPartBigNumbers[0].transform.position.y, 0);
                    resultPartBigNumbers[2].transform.position = new Vector3(resultPartBigNumbers[2].transform.position.x + 0.3f, resultPartBigNumbers[2].transform.position.y, 0);

                    fXPos = new Vector3(target.transform.position.x + 0.3f, target.transform.position.y, 0);
                }

                ParticleSystemCleaner p = Instantiate(goodEffectPrefab, fXPos, Quaternion.identity);
                // GoodEffectDone runs when this particle system reports done, and that starts the
                // next round.
                p.ParticleSystemDone += GoodEffectDone;

                GameObject tempRobot = Instantiate(badRobotPrefab, p.transform.position, Quaternion.identity);
                // DOTween fades the robot sprite to full opacity over 3 seconds at a constant
                // rate.
                tempRobot.GetComponent<SpriteRenderer>().DOFade(1, 3).SetEase(Ease.Linear);

                target.SetActive(false);
            }
            else
            {
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);

                // decreaseLifes returns the lives left; at zero the game ends with die(0).
                int lifes = lifeHUD.decreaseLifes();

                if (lifes == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                }
                else
                {
                    alreadyClicked.Add(target);
                }
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        // asked already counts the current question, so with toAsk 6 the sixth correct answer
        // leads to die(1).
        if (asked < toAsk)
        {

            resultPartBigNumbers[0].transform.position = resultInitialPosition0;
            resultPartBigNumbers[1].transform.position = resultInitialPosition1;
            resultPartBigNumbers[2].transform.position = resultInitialPosition2;
            // Undo the units shift that putQ applies when the second factor is 10.
            secondPartBigNumbers[0].transform.position = secondNumberInitialPosition;

            putQ();
        }
        else
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
    }

    private void putQ()
    {
        // Counted before the question is drawn, so asked is the number of the current question.
        asked++;
        alreadyClicked = new List<GameObject>();
        string key = "";
        // Draw until the ordered pair is unused; because both orders are stored, a swapped repeat
        // is rejected too.
        do
        {
            firstPartBigNumber = Random.Range(minNumberToAsk, maxNumberToAsk + 1);
            secondPartBigNumber = Random.Range(minNumberToAsk, maxNumberToAsk + 1);

            key = firstPartBigNumber + "_" + secondPartBigNumber;
        } while (usedNumbers.Contains(key));
        usedNumbers.Add(key);
        usedNumbers.Add(secondPartBigNumber + "_" + firstPartBigNumber);

        resultPartBigNumber = firstPartBigNumber * secondPartBigNumber;


        // Below 10 the tens display is hidden; otherwise tens and units are set, e.g. 10 gives 1
        // and 0.
        if (firstPartBigNumber < 10)
        {
            if (firstPartBigNumbers[1].gameObject.activeSelf)
            {
                firstPartBigNumbers[1].gameObject.SetActive(false);
            }

            firstPartBigNumbers[0].setCurrentChildIndex(firstPartBigNumber);
        }
        else
        {
            if (!firstPartBigNumbers[1].gameObject.activeSelf)
            {
                firstPartBigNumbers[1].gameObject.SetActive(true);
            }

            firstPartBigNumbers[1].setCurrentChildIndex(firstPartBigNumber / 10);
            firstPartBigNumbers[0].setCurrentChildIndex(firstPartBigNumber % 10);
        }


        if (secondPartBigNumber < 10)
        {
            if (secondPartBigNumbers[1].gameObject.activeSelf)
            {
                secondPartBigNumbers[1].gameObject.SetActive(false);
            }

            secondPartBigNumbers[0].setCurrentChildIndex(secondPartBigNumber);
        }
        else
        {
            if (!secondPartBigNumbers[1].gameObject.activeSelf)
            {
                secondPartBigNumbers[1].gameObject.SetActive(true);
            }

            // A two-digit second factor shifts its units digit 0.23 right; GoodEffectDone puts it
            // back before the next putQ.
            secondPartBigNumbers[0].transform.position = new Vector3(secondPartBigNumbers[0].transform.position.x + 0.23f, secondPartBigNumbers[0].transform.position.y, 0);

            secondPartBigNumbers[1].setCurrentChildIndex(secondPartBigNumber / 10);
            secondPartBigNumbers[0].setCurrentChildIndex(secondPartBigNumber % 10);
        }


        // The result digits stay hidden until a correct click in NumberClicked turns on the ones
        // the product needs.
        if (resultPartBigNumbers[2].gameObject.activeSelf)
        {
            resultPartBigNumbers[2].gameObject.SetActive(false);
        }

        if (resultPartBigNumbers[1].gameObject.activeSelf)
        {
            resultPartBigNumbers[1].gameObject.SetActive(false);
        }

        if (resultPartBigNumbers[0].gameObject.activeSelf)
        {
            resultPartBigNumbers[0].gameObject.SetActive(false);
        }

        if (resultPartBigNumber < 100)
        {
            if (resultPartBigNumber < 10)
            {
                resultPartBigNumbers[0].setCurrentChildIndex(resultPartBigNumber);
            }
            else
            {
                resultPartBigNumbers[1].setCurrentChildIndex(resultPartBigNumber / 10);
                resultPartBigNumbers[0].setCurrentChildIndex(resultPartBigNumber % 10);
            }
        }
        else
        {
            // Three digits only happen at 10 x 10: aux is 0, giving digits 1, 0, 0.
            int aux = resultPartBigNumber % 100;

            resultPartBigNumbers[2].setCurrentChildIndex(resultPartBigNumber / 100);

            resultPartBigNumbers[1].setCurrentChildIndex(aux / 10);
            resultPartBigNumbers[0].setCurrentChildIndex(aux % 10);
        }


        canClick = true;
    }
}
