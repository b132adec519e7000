/*
 * Runs a two-stage map puzzle. Start generates one addition or subtraction per map and sorts them
 * by result, largest first. It places the three largest on three consecutive maps at a random
 * index and fills the rest in order. In stage one the player picks a map, sees its calculation
 * with the result hidden, and chooses the result among four shuffled options. A right answer
 * animates the number onto the map, and once every map is solved, hideStuff swaps the handlers to
 * stage two. There the player must click those three consecutive maps in order, largest result
 * first; wrong picks in either stage cost lives.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class RegionCalc : MainGameScript
{
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    public NumberDisplay BigAnswerPrefab;
    public MathMap[] allMaps;
    public ObjectSequence smallMaps;
    public CalculationDiplay currentCalc;
    public NumberDisplay[]  answerChoices;
    public LifeHUD lifes;

    [ReadOnly]
    public int solvedMaps;

    Randomizer nr1Random = new Randomizer(100, 999, false);
    Randomizer nr2Random = new Randomizer(10, 99, false);
    /// <summary>
    /// Text of every accepted calculation, used by getCalc to reject duplicates.
    /// </summary>
    List<string> generatedCalcs = new List<string>();
    /// <summary>
    /// Index in allMaps of the first of the three largest-result maps; currentHighestMapIndex is
    /// the one stage two expects next.
    /// </summary>
    int highestMapStartIndex;
    int currentHighestMapIndex;
    MathMap currentSelected;

    /// <summary>
    /// Cleared while the answer animation runs and when the game ends, so clicks are ignored then.
    /// </summary>
    public bool canClick = true;

    SoundClip clickFXClip, goodFXClip, badFXClip;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        clickFXClip = SoundManager.getInstance().addSound(clickFX, "SFX");
        goodFXClip = SoundManager.getInstance().addSound(goodFX, "SFX");
        badFXClip = SoundManager.getInstance().addSound(badFX, "SFX");

        Calculation[] allCalcs = new Calculation[allMaps.Length];
        for (int i = 0; i < allCalcs.Length; i++)
        {
            allCalcs[i] = getCalc();
        }
        // compareCalc orders by nr3 descending, so allCalcs[0..2] hold the three largest results.
        Array.Sort(allCalcs, compareCalc);

        Randomizer rmap = new Randomizer(0, allMaps.Length-3, false);

        int j = 0;
        Calculation[] sortedCalcLikeInScene = new Calculation[allMaps.Length];
        // The three slots from this index take allCalcs[0..2]; the next loop fills the empty slots
        // with the rest, still in descending order, with j continuing from 3.
        highestMapStartIndex = rmap.getRandom(false);
        currentHighestMapIndex = highestMapStartIndex;

        for (int i = highestMapStartIndex; i < highestMapStartIndex + 3; i++)
        {
            sortedCalcLikeInScene[i] = allCalcs[j];
            j++;
        }

        for (int i = 0; i < sortedCalcLikeInScene.Length; i++)
        {
            if(sortedCalcLikeInScene[i] == null)
            {
                sortedCalcLikeInScene[i] = allCalcs[j];
                j++;
            }
        }

        for (int i = 0; i < allMaps.Length; i++)
        {
            allMaps[i].calc.calculation = sortedCalcLikeInScene[i].ToString(false);
            // Each map gets its own MapMouseEvent, whose handler hideStuff later swaps to stage
            // two.
            allMaps[i].gameObject.AddComponent<MapMouseEvent>().MouseEvent += mapClickStage1;
        }

        for (int i = 0; i < answerChoices.Length; i++)
        {
            answerChoices[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doChoiceClick;
        }

    }

    /// <summary>
    /// Acts only once a map is selected. A right choice clears tints, hides the map's small
    /// calculation so stage one ignores that map from then on, and reveals the result. A wrong
    /// choice costs a life and ends the game at zero; otherwise it hides that option so it cannot
    /// be picked again.
    /// </summary>
    void doChoiceClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_CLICK && canClick)
        {
            if (currentSelected != null)
            {
                NumberDisplay n = target.GetComponent<NumberDisplay>();
                if (currentSelected.calc.Result == n.number)
                {
                    foreach (MathMap map in allMaps)
                    {
                        map.sRenderer.color = Color.white;
                    }
                    currentSelected.calc.gameObject.SetActive(false);
                    Debug.Log("Good click");
                    goodFXClip.Play();
                    currentCalc.hideResult = false;

                    NumberDisplay clone = Instantiate(BigAnswerPrefab, target.transform.position, Quaternion.identity);
                    clone.number = n.number;
                    // The copy moves for 1 s, then scales for 0.3 s after a 1 s delay, so it
                    // settles at 1.3 s, the delay passed to hideStuff.
                    clone.transform.DOMove(currentSelected.flyTarget.transform.position, 1).SetEase(Ease.Linear);
                    clone.transform.DOScale(currentSelected.flyTarget.transform.localScale, 0.3f).SetEase(Ease.Linear).SetDelay(1);

                   target.SetActive(false);

                    canClick = false;

                    StartCoroutine(hideStuff(1.3f));

                }
                else
                {
                    if (lifes.decreaseLifes() == 0)
                    {
                        canClick = false;
                        die(0);
                    }

                    else
                    {
                        target.gameObject.SetActive(false);
                        Debug.Log("Bad click");
                        badFXClip.Play();
                    }
                        
                }
            }
        }
    }

    /// <summary>
    /// Closes the question overlay and counts the solved map; when all are solved, map clicks
    /// switch to stage two. Clicks are re-enabled either way.
    /// </summary>
    IEnumerator hideStuff(float delay) {
        yield return new WaitForSeconds(delay);

        smallMaps.gameObject.SetActive(false);
        currentCalc.gameObject.SetActive(false);
        for (int i = 0; i < answerChoices.Length; i++)
        {
            answerChoices[i].gameObject.SetActive(false);
        }

        solvedMaps++;
        if (solvedMaps == allMaps.Length)
        {
            for (int i = 0; i < allMaps.Length; i++)
            {
                allMaps[i].gameObject.GetComponent<MapMouseEvent>().MouseEvent -= mapClickStage1;
                allMaps[i].gameObject.GetComponent<MapMouseEvent>().MouseEvent += mapClickStage2;
            }
        }
        canClick = true;
    }

    /// <summary>
    /// Only white maps count, so one already marked green is ignored. The click must hit
    /// allMaps[currentHighestMapIndex]; e.g. with a start index of 2, maps 2, 3 and 4 must follow
    /// in that order, and passing 4 wins.
    /// </summary>
    void mapClickStage2(MathMap target, MouseEventType type) {
        if (type == MouseEventType.MOUSE_CLICK && canClick)
        {
            if (target.sRenderer.color == Color.white)
            {
                if (Array.IndexOf(allMaps, target) == currentHighestMapIndex)
                {
                    Debug.Log("Good click!");
                    target.sRenderer.color = new Color(47 / 255.0f, 188 / 255.0f, 94 / 255.0f);
                    currentHighestMapIndex++;
                    clickFXClip.Play();
                    if (currentHighestMapIndex > highestMapStartIndex + 2)
                    {
                        canClick = false;
                        Debug.Log("end game good!");
                        die(1);
                    }

                }
                else
                {
                    if (lifes.decreaseLifes() == 0)
                    {
                        canClick = false;
                        die(0);
                    }

                    else
                    {
                        badFXClip.Play();
                        Debug.Log("Bad click!");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Ignores clicks on solved maps, whose calculation is hidden, and on the map already selected.
    /// </summary>
    void mapClickStage1(MathMap target, MouseEventType type) {
        if (type == MouseEventType.MOUSE_CLICK)
        {
            if (canClick)
            {
                if (target.calc.gameObject.activeSelf)
                {
                    if (target == currentSelected) {
                        return;
                    }
                    foreach (MathMap map in allMaps)
                    {
                        map.sRenderer.color = Color.white;
                    }
                    clickFXClip.Play();
                    target.sRenderer.color = Color.gray;

                    int index = Array.IndexOf(allMaps, target);
                    smallMaps.gameObject.SetActive(true);
                    smallMaps.setCurrentChildIndex(index);

                    currentCalc.gameObject.SetActive(true);
                    currentCalc.hideResult = true;
                    // The big display shows the same calculation with its result appended, kept
                    // hidden until a right answer.
                    currentCalc.calculation = target.calc.calculation + "=" + target.calc.Result.ToString();

                    // The result plus three neighbours: all above it at 10, all below at 999,
                    // otherwise result-1, +1 and +2, e.g. 368 gives 367, 369 and 370 before
                    // shuffling.
                    List<int> opts = new List<int>();
                    opts.Add(target.calc.Result);
                    if (target.calc.Result == 10)
                    {
                        opts.Add(target.calc.Result + 3);
                        opts.Add(target.calc.Result + 1);
                        opts.Add(target.calc.Result + 2);
                    }
                    else if (target.calc.Result == 999)
                    {
                        opts.Add(target.calc.Result - 3);
                        opts.Add(target.calc.Result - 1);
                        opts.Add(target.calc.Result - 2);
                    }
                    else
                    {
                        opts.Add(target.calc.Result - 1);
                        opts.Add(target.calc.Result + 1);
                        opts.Add(target.calc.Result + 2);
                    }

                    SelbeRio.Common.ArrayUtils.randomizeList<int>(ref opts);

                    for (int i = 0; i < answerChoices.Length; i++)
                    {
                        answerChoices[i].gameObject.SetActive(true);
                        answerChoices[i].number = opts[i];
                    }

                    currentSelected = target;

                    Debug.Log(target.calc.Result);
                }
             }
        }
    }

    /// <summary>
    /// Returns 1 when calc1's result is smaller, so sorting puts the largest results first; equal
    /// results give 0.
    /// </summary>
    int compareCalc(Calculation calc1, Calculation calc2) {
        if (calc1.nr3 == calc2.nr3)
        {
            return 0;
        }
        else if (calc1.nr3 < calc2.nr3)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

  

    /// <summary>
    /// Draws until a calculation passes: + or - with equal chance, result within 100–1000, no
    /// column carry or borrow, and text not used before. Example: 345+27 is rejected for 5+7, while
    /// 345+23=368 is kept. Exhausted randomizers are reset first.
    /// </summary>
    Calculation getCalc() {
        int nr1;
        int nr2;
        int res;
        int sign;

        bool success = false;
        Calculation c = null;

        while (!success)
        {
            success = true;

            if (!nr1Random.randomRule.hasNumbersLeft())
            {
                nr1Random.randomRule.Reset();
            }

            if (!nr2Random.randomRule.hasNumbersLeft())
            {
                nr2Random.randomRule.Reset();
            }

            sign = UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 0 : 1;
            nr1 = nr1Random.getRandom(false);
            nr2 = nr2Random.getRandom(false);
            res = sign == 0 ? nr1 + nr2 : nr1 - nr2;

            c = new Calculation(nr1, nr2, res, sign == 0);

            if (res > 1000 || res < 100)
            {
                success = false;
            }

            if (CalculationDiplay.HasTrecerePesteOrdin(c))
            {
                success = false;
            }

            if (generatedCalcs.Contains(c.ToString()))
            {
                success = false;
            }
        }

        generatedCalcs.Add(c.ToString());
        return c;
    }
}
