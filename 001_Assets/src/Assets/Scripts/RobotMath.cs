/*
 * Runs a quiz where two factors from 1 to 9 are shown and the player must click the robot whose
 * two-digit display shows their product. Start registers sounds and click handlers, starts the
 * robot animators one after another and calls putQ. putQ draws an unused product, writes it to one
 * random robot and gives the other robots distinct nearby decoys. A correct click reveals the
 * result, hides the other robots and spawns an effect. The effect's done event plays the death
 * animation, and EndTurn runs two seconds later to restore positions and either ask again or
 * finish with die(1). Wrong clicks cost a life and end with die(0) at zero.
 */
using System.Collections;
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.Events;
using System.Collections.Generic;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Interface;


public class RobotMath : MainGameScript
{

    /// <summary>
    /// Questions per game; EndTurn ends the game after the toAsk-th correct answer, since putQ
    /// increments asked first.
    /// </summary>
    public int toAsk = 6;

    public LifeHUD lifeHUD;


    public AudioClip goodFX, badFX;
    public ParticleSystemCleaner goodEffectPrefab;


    public GameObject[] robots;
    public Animator[] robotAnimators;
    /// <summary>
    /// Per robot, a digit pair indexed [0] for units and [1] for tens; RobotClicked reads the
    /// robot's value back from them.
    /// </summary>
    public MultiDimensionalSpriteArray[] robotNumbers;


    public ObjectSequence firstPartBigNumber, secondPartBigNumber;

    /// <summary>
    /// Index 0 is units and 1 is tens; putQ hides both until a correct click reveals them.
    /// </summary>
    public ObjectSequence[] resultPartBigNumbers;


    public bool canClick;

    private int asked;

    private int firstBigNumber, secondBigNumber, resultBigNumber;

    /// <summary>
    /// Products already asked, not factor pairs, so no answer repeats within a game; the 1 to 9
    /// table has 36 distinct products, which bounds toAsk.
    /// </summary>
    private List<int> usedNumbers;

    private List<GameObject> alreadyClicked;

    /// <summary>
    /// Robot that putQ gave the correct product.
    /// </summary>
    private int goodRobotIndex;


    /// <summary>
    /// Robot last clicked; GoodEffectDone and EndTurn act on it after the click.
    /// </summary>
    private int targetIndex;


    private Vector3 resultPartBigNumberInitialPosition;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;


    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");



        // Robot k starts animating after 0.2*k seconds, e.g. 0, 0.2 and 0.4 for three robots.
        float waitTime = 0f;
        foreach (var item in robots)
        {
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += RobotClicked;
            StartCoroutine(StartRobotAnimation(item, waitTime));
            waitTime += 0.2f;
        }

        resultPartBigNumberInitialPosition = resultPartBigNumbers[0].transform.position;

        usedNumbers = new List<int>();

        putQ();
    }

    private IEnumerator StartRobotAnimation(GameObject robot, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        robot.GetComponent<Animator>().enabled = true;
    }

    private void RobotClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && !alreadyClicked.Contains(target))
        {
            targetIndex = System.Array.IndexOf(robots, target);
            // Tens index times ten plus units index; putQ sets the tens index to 0 for
            // single-digit values, so tens 0 and units 7 read as 7.
            int targetNumber = (int)robotNumbers[targetIndex][1].CurrentChildIndex * 10 + (int)robotNumbers[targetIndex][0].CurrentChildIndex;

            Debug.Log("resultBigNumber: " + resultBigNumber);
            Debug.Log("targetNumber: " + targetNumber);

            if (targetNumber == resultBigNumber)
            {
                canClick = false;
                
                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);

                // Reveal the result digits; a single digit is nudged 0.3 left, and EndTurn
                // restores the saved position.
                if (resultBigNumber < 10)
                {
                    resultPartBigNumbers[0].gameObject.SetActive(true);
                    resultPartBigNumbers[0].transform.position = new Vector3(resultPartBigNumbers[0].transform.position.x - 0.3f, resultPartBigNumbers[0].transform.position.y, 0);
                }
                else
                {
                    resultPartBigNumbers[1].gameObject.SetActive(true);
                    resultPartBigNumbers[0].gameObject.SetActive(true);
                }

                // Only the clicked robot stays visible for the effect and the death animation.
                for (int i = 0; i < robots.Length; i++)
                {
                    if (i != targetIndex)
                    {
                        robots[i].SetActive(false);
                    }
                }

                ParticleSystemCleaner p = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                p.ParticleSystemDone += GoodEffectDone;
            }
            else
            {
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);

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
        // Invoke calls EndTurn by its name after 2 seconds, giving the death animation time to
        // play; renaming the method would break this call.
        robotAnimators[targetIndex].Play("dead_robot", 0);

        Invoke("EndTurn", 2);
    }

    private void EndTurn()
    {
        robots[targetIndex].SetActive(false);

        if (asked < toAsk)
        {
            for (int i = 0; i < robots.Length; i++)
            {
                if (!robots[i].activeSelf)
                {
                    robots[i].SetActive(true);
                }
                // A tens index of 0 marks a robot that putQ gave a single-digit value and shifted
                // 0.2 left, so that shift is undone before every robot's tens index is cleared.
                if (robotNumbers[i][1].CurrentChildIndex == 0)
                {
                    robotNumbers[i][0].transform.position = new Vector3(robotNumbers[i][0].transform.position.x + 0.2f, robotNumbers[i][0].transform.position.y, 0);
                }
                robotNumbers[i][1].setCurrentChildIndex(0);
            }

            foreach (var item in robotAnimators)
            {
                item.Play("idle_robot", 0);
            }
            // Undo the single-digit result shift from RobotClicked.
            resultPartBigNumbers[0].transform.position = resultPartBigNumberInitialPosition;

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
        asked++;
        alreadyClicked = new List<GameObject>();
        // Redraw until the product is new; e.g. 2x6 and 3x4 both give 12, so once one is asked the
        // other is rejected.
        do
        {
            firstBigNumber = Random.Range(1, 10);
            secondBigNumber = Random.Range(1, 10);

            resultBigNumber = firstBigNumber * secondBigNumber;
        } while (usedNumbers.Contains(resultBigNumber));
        usedNumbers.Add(resultBigNumber);

        firstPartBigNumber.setCurrentChildIndex(firstBigNumber);
        secondPartBigNumber.setCurrentChildIndex(secondBigNumber);

        if (resultPartBigNumbers[1].gameObject.activeSelf)
        {
            resultPartBigNumbers[1].gameObject.SetActive(false);
        }

        if (resultPartBigNumbers[0].gameObject.activeSelf)
        {
            resultPartBigNumbers[0].gameObject.SetActive(false);
        }

        if (resultBigNumber < 10)
        {
            resultPartBigNumbers[1].setCurrentChildIndex(0);
            resultPartBigNumbers[0].setCurrentChildIndex(resultBigNumber);
        }
        else
        {
            resultPartBigNumbers[1].setCurrentChildIndex(resultBigNumber / 10);
            resultPartBigNumbers[0].setCurrentChildIndex(resultBigNumber % 10);
        }

        // The correct answer goes on a random robot; the loop below fills the rest with decoys.
        goodRobotIndex = Random.Range(0, robots.Length);

        if (resultBigNumber < 10)
        {
            if (robotNumbers[goodRobotIndex][1].gameObject.activeSelf)
            {
                robotNumbers[goodRobotIndex][1].gameObject.SetActive(false);
            }
            robotNumbers[goodRobotIndex][1].setCurrentChildIndex(0);
            robotNumbers[goodRobotIndex][0].setCurrentChildIndex(resultBigNumber);

            // A single-digit value moves its units digit 0.2 left because the tens digit is
            // hidden; EndTurn moves it back.
            robotNumbers[goodRobotIndex][0].transform.position = new Vector3(robotNumbers[goodRobotIndex][0].transform.position.x - 0.2f, robotNumbers[goodRobotIndex][0].transform.position.y, 0);
        }
        else
        {
            if (!robotNumbers[goodRobotIndex][1].gameObject.activeSelf)
            {
                robotNumbers[goodRobotIndex][1].gameObject.SetActive(true);
            }
            robotNumbers[goodRobotIndex][1].setCurrentChildIndex(resultBigNumber / 10);
            robotNumbers[goodRobotIndex][0].setCurrentChildIndex(resultBigNumber % 10);
        }

        int randomResult;
        List<int> repeatList = new List<int>();
        // Decoys come from about 10 either side of the product, clamped to 1..99; Random.Range
        // excludes maxChange, so 6 gives 1..15 and 81 gives 71..90.
        int minChange = resultBigNumber - 10;
        if(minChange < 1)
        {
            minChange = 1;
        }
        int maxChange = resultBigNumber + 10;
        if(maxChange > 99)
        {
            maxChange = 99;
        }

        for (int i = 0; i < robots.Length; i++)
        {
            if (!robots[i].activeSelf)
            {
                robots[i].SetActive(true);
            }

            if (i != goodRobotIndex)
            {
                // Each decoy differs from the answer and from earlier decoys, so all robots show
                // different values.
                do
                {
                    randomResult = Random.Range(minChange, maxChange);
                } while (randomResult == resultBigNumber || randomResult == 0 || repeatList.Contains(randomResult));
                repeatList.Add(randomResult);

                if (randomResult < 10)
                {
                    if (robotNumbers[i][1].gameObject.activeSelf)
                    {
                        robotNumbers[i][1].gameObject.SetActive(false);
                    }
                    robotNumbers[i][1].setCurrentChildIndex(0);
                    robotNumbers[i][0].setCurrentChildIndex(randomResult);

                    robotNumbers[i][0].transform.position = new Vector3(robotNumbers[i][0].transform.position.x - 0.2f, robotNumbers[i][0].transform.position.y, 0);
                }
                else
                {
                    if (!robotNumbers[i][1].gameObject.activeSelf)
                    {
                        robotNumbers[i][1].gameObject.SetActive(true);
                    }
                    robotNumbers[i][1].setCurrentChildIndex(randomResult / 10);
                    robotNumbers[i][0].setCurrentChildIndex(randomResult % 10);
                }
            }
        }

        // Clicks reopen only after every robot has its value.
        canClick = true;
    }


}
