/*
 * Runs a multiplication matching game. Start fills sprite digit slots with random multiplication
 * facts and their hidden products, and four mouse handlers let the player pick a left calculation,
 * a right calculation, a left robot panel and a right robot panel that share one product.
 * Selection state lives in four index fields (-1 means nothing is picked) and four lock flags,
 * which go false once a pick is confirmed against an already picked piece. A wrong match costs a
 * life and bars that object for the rest of the round; losing the last life calls die(0). When all
 * four flags are locked, CheckIfAllSelected scores the round, and GoodEffectDone then either calls
 * die(1) or clears the state and calls putQ, which must also run before any click because it
 * creates the list the handlers read.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game controller built on MainGameScript, which supplies die. It calls die(0) when the last life
/// is lost and die(1) once every round is scored.
/// </summary>
public class PowerRangersMath : MainGameScript
{
    /// <summary>
    /// The value returned by decreaseLifes is read as the lives left, and a result of 0 ends the
    /// game.
    /// </summary>
    public LifeHUD lifeHUD;

    public AudioClip goodFX, badFX;
    /// <summary>
    /// Spawned at the position of the click that completes a round. Its ParticleSystemDone event is
    /// what moves play on to the next round.
    /// </summary>
    public SelbeRio.Visual.ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// The index of a clicked parent in these arrays is used directly to index leftNumbers and
    /// rightNumbers, so each pair of arrays must be in the same order.
    /// </summary>
    public GameObject[] leftNumbersParents, rightNumbersParents;
    /// <summary>
    /// An index in leftBgs also indexes robotLeftNumbers and robotLeftParts, and the right side
    /// works the same way. Each entry's first child must carry an ObjectSequence whose current
    /// child has a SpriteRenderer, because that sprite is the one tinted.
    /// </summary>
    public GameObject[] leftBgs, rightBgs;

    /// <summary>
    /// Each calculation has four digit slots: [0] and [1] hold the factors, [2] the product's tens
    /// and [3] its units. The product slots start hidden and are shown on a correct match.
    /// </summary>
    public MultiDimensionalSpriteArray[] leftNumbers, rightNumbers;
    /// <summary>
    /// Each robot has two digit slots: [0] for the tens and [1] for the units of a product. Start
    /// writes the same product into the left and right arrays at the same index.
    /// </summary>
    public MultiDimensionalSpriteArray[] robotLeftNumbers, robotRightNumbers;
    /// <summary>
    /// Start applies one random background index to both sides at the same robot position.
    /// </summary>
    public ObjectSequence[] robotLeftBgs, robotRightBgs;
    /// <summary>
    /// CheckIfAllSelected switches both sides' parts to child index 1 when a round completes.
    /// </summary>
    public ObjectSequence[] robotLeftParts, robotRightParts;

    /// <summary>
    /// Pick slot positions and background indices during Start.
    /// </summary>
    private Randomizer rndLeftNumber, rndRobotLeftNumbers, rndBG;

    private List<int> usedNumbers;
    /// <summary>
    /// Objects that gave a wrong match this round; the handlers ignore presses on them. putQ
    /// replaces the list with an empty one at the start of each round.
    /// </summary>
    private List<GameObject> alreadyClicked;

    /// <summary>
    /// Counts completed rounds. The game is won once it reaches the length of leftNumbersParents.
    /// </summary>
    private int score;
    /// <summary>
    /// Tint for picked pieces. Completed pieces are set back to white before they are dimmed.
    /// </summary>
    public Color clickedColor;

    /// <summary>
    /// Distance in world units by which a units digit is moved left when the product has only one
    /// digit.
    /// </summary>
    public float singleNumberMoveDistance = 0.5f;

    /// <summary>
    /// Position of the current pick in each of the four groups, or -1 when nothing is picked.
    /// </summary>
    private int leftNumberClickIndex = -1, rightNumberClickIndex = -1, leftBgClickIndex = -1, rightBgClickIndex = -1;
    /// <summary>
    /// Set to false when the pick in that group is confirmed. A round completes only when all four
    /// are false.
    /// </summary>
    private bool canLeftNumberClick = true, canRightNumberClick = true, canLeftBgClick = true, canRightBgClick = true;

    /// <summary>
    /// Master switch for input. It is false during the completion effect and after game over, and
    /// putQ sets it back to true.
    /// </summary>
    public bool canClick;

    private SoundManager sManager;
    /// <summary>
    /// Handles registered in Start and played on good and bad matches.
    /// </summary>
    private SoundClip goodFXClip, badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        // Resets the sound manager and registers both effect clips on the SFX channel. It then
        // hooks every clickable object to its handler and places one multiplication fact for each
        // leftNumbers slot.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // GetOrAddComponent makes sure each object has a MouseEventSystem; all four groups raise
        // the same MouseEvent but feed different handlers.
        foreach (var parent in leftNumbersParents)
            parent.GetOrAddComponent<MouseEventSystem>().MouseEvent += LeftNumberClicked;

        foreach (var parent in rightNumbersParents)
            parent.GetOrAddComponent<MouseEventSystem>().MouseEvent += RightNumberClicked;

        foreach (var bg in leftBgs)
            bg.GetOrAddComponent<MouseEventSystem>().MouseEvent += LeftBgClick;

        foreach (var bg in rightBgs)
            bg.GetOrAddComponent<MouseEventSystem>().MouseEvent += RightBgClick;

        // rndBG is built from robotLeftBgs, but its result is used below as a background child
        // index rather than a robot position.
        rndLeftNumber = new Randomizer(leftNumbers);
        rndRobotLeftNumbers = new Randomizer(robotLeftNumbers);
        rndBG = new Randomizer(robotLeftBgs);

        string key1 = "", key2 = "";
        List<int> usedRightNumbers = new List<int>();
        // Holds "x_y_z" keys for facts already placed, so no factor pair repeats in either order.
        List<string> usedCalcs = new List<string>();
        // Each pass places one fact: x×y on a left slot, y×x on a right slot, and the product at
        // one robot position on both sides.
        for (int i = 0; i < leftNumbers.Length; i++)
        {
            // set left/right numbers
            int pos = rndLeftNumber.getRandom();
            int x, y, z;
            // Factors run from 1 to 9, because Random.Range with int arguments excludes the upper
            // bound. A draw is rejected when the factors are equal or when the pair was already
            // used in either order. For example, after 3×4 is stored as "3_4_12", a later 4×3
            // produces key2 "3_4_12" and is drawn again. Different pairs with the same product,
            // such as 2×6 and 3×4, are both allowed.
            do
            {
                x = UnityEngine.Random.Range(1, 10);
                y = UnityEngine.Random.Range(1, 10);
                z = x * y;

                key1 = x + "_" + y + "_" + z;
                key2 = y + "_" + x + "_" + z;

            } while (usedCalcs.Contains(key1) || usedCalcs.Contains(key2) || x == y);

            // Only key1 is stored, because the key2 check above already covers the reversed order.
            usedCalcs.Add(key1);

            // sprites calc
            leftNumbers[pos][0].setCurrentChildIndex(x);
            leftNumbers[pos][1].setCurrentChildIndex(y);

            // The product digits stay hidden until a handler confirms this calculation.
            leftNumbers[pos][2].gameObject.SetActive(false);
            leftNumbers[pos][3].gameObject.SetActive(false);
            // For a single-digit product the units slot moves left and the tens slot is left
            // unset. For 7×8 = 56, the tens slot gets 5 and the units slot gets 6.
            if (z < 10)
                leftNumbers[pos][3].transform.position = new Vector3(leftNumbers[pos][3].transform.position.x - singleNumberMoveDistance, leftNumbers[pos][3].transform.position.y);
            else
                leftNumbers[pos][2].setCurrentChildIndex(z / 10);
            leftNumbers[pos][3].setCurrentChildIndex(z % 10);

            // sprites robot result
            int robotPos = rndRobotLeftNumbers.getRandom();
            // The robot's tens slot is switched off for products under 10. For 3×4 = 12, its slots
            // show 1 and 2.
            if (z < 10)
            {
                robotLeftNumbers[robotPos][0].gameObject.SetActive(false);
                robotLeftNumbers[robotPos][1].transform.position = new Vector3(robotLeftNumbers[robotPos][1].transform.position.x - singleNumberMoveDistance, robotLeftNumbers[robotPos][1].transform.position.y);
            }
            else
                robotLeftNumbers[robotPos][0].setCurrentChildIndex(z / 10);
            robotLeftNumbers[robotPos][1].setCurrentChildIndex(z % 10);

            // sprites BG
            int bgPos = rndBG.getRandom(false);

            // Both halves at robotPos get the same bgPos, so the left and right panels of one
            // robot match visually.
            robotLeftBgs[robotPos].setCurrentChildIndex(bgPos);

            // The right half at the same robotPos repeats the product, so a calculation can be
            // matched against either panel.
            if (z < 10)
            {
                robotRightNumbers[robotPos][0].gameObject.SetActive(false);
                robotRightNumbers[robotPos][1].transform.position = new Vector3(robotRightNumbers[robotPos][1].transform.position.x - singleNumberMoveDistance, robotRightNumbers[robotPos][1].transform.position.y);
            }
            else
                robotRightNumbers[robotPos][0].setCurrentChildIndex(z / 10);
            robotRightNumbers[robotPos][1].setCurrentChildIndex(z % 10);

            robotRightBgs[robotPos].setCurrentChildIndex(bgPos);

            // sprites right calc
            int rightPos;
            bool samePos;
            // Chooses a right slot that is not yet used and does not share the left slot's index.
            // On the last pass that rule is dropped, since the only free right slot may share that
            // index.
            do
            {
                rightPos = UnityEngine.Random.Range(0, rightNumbers.Length);
                samePos = i < leftNumbers.Length - 1 && rightPos == pos;

            } while (samePos || usedRightNumbers.Contains(rightPos));

            // Each right slot takes exactly one fact, so the loop can only finish if rightNumbers
            // has at least leftNumbers.Length entries.
            usedRightNumbers.Add(rightPos);

            // The factors appear in reverse order, so 3×4 on the left shows as 4×3 on the right
            // with the same hidden product.
            rightNumbers[rightPos][0].setCurrentChildIndex(y);
            rightNumbers[rightPos][1].setCurrentChildIndex(x);

            rightNumbers[rightPos][2].gameObject.SetActive(false);
            rightNumbers[rightPos][3].gameObject.SetActive(false);
            if (z < 10)
                rightNumbers[rightPos][3].transform.position = new Vector3(rightNumbers[rightPos][3].transform.position.x - singleNumberMoveDistance, rightNumbers[rightPos][3].transform.position.y);
            else
                rightNumbers[rightPos][2].setCurrentChildIndex(z / 10);
            rightNumbers[rightPos][3].setCurrentChildIndex(z % 10);
        }

        // Creates alreadyClicked and turns on input. The handlers call Contains on that list, so
        // they would throw on a null list without this call.
        putQ();
    }

    /// <summary>
    /// Handles a press on a left calculation. If no panel is picked, it only records the pick and
    /// drops any earlier pick not tied to a panel. If a panel is picked, it checks this product
    /// against the panel, or against an already confirmed right number, and either locks the pick
    /// or costs a life.
    /// </summary>
    private void LeftNumberClicked(GameObject target, MouseEventType type)
    {
        // Only MouseDown counts. Presses are ignored while this group is locked, while input is
        // off, or on objects already barred this round.
        if (type == MouseEventType.MouseDown && canClick && canLeftNumberClick && !alreadyClicked.Contains(target))
        {
            // Removes the tint from an earlier left pick that is not tied to a panel; its index is
            // overwritten below.
            if (leftNumberClickIndex > -1 && leftBgClickIndex == -1 && rightBgClickIndex == -1)
            {
                leftNumbersParents[leftNumberClickIndex].GetComponent<SpriteRenderer>().color = Color.white;
            }

            // Drops a right pick that has no panel. Two numbers alone never form a pair, because
            // only a panel can anchor a number.
            if (rightNumberClickIndex > -1 && leftBgClickIndex == -1 && rightBgClickIndex == -1)
            {
                rightNumbersParents[rightNumberClickIndex].GetComponent<SpriteRenderer>().color = Color.white;
                rightNumberClickIndex = -1;
                canRightNumberClick = true;
            }

            // The position in leftNumbersParents is also the index into leftNumbers.
            var index = Array.IndexOf(leftNumbersParents, target);

            // check for number + bg match
            if (leftBgClickIndex > -1 || rightBgClickIndex > -1)
            {
                // Only a panel is confirmed so far, so this pick is compared with the robot digits
                // of whichever side's panel is picked.
                if (rightNumberClickIndex == -1) // bg + left number
                {
                    var robotNumbers = leftBgClickIndex > -1 ? robotLeftNumbers : robotRightNumbers;
                    var robotPos = leftBgClickIndex > -1 ? leftBgClickIndex : rightBgClickIndex;

                    // The robot's tens digit counts only while its object is active, so a hidden
                    // tens slot adds nothing. Slots 1 and 2 give 12, while a hidden tens slot with
                    // units 6 gives 6.
                    int result1 = 0;
                    if (robotNumbers[robotPos][0].gameObject.activeSelf)
                        result1 = (int)robotNumbers[robotPos][0].CurrentChildIndex * 10;
                    result1 += (int)robotNumbers[robotPos][1].CurrentChildIndex;

                    // The calculation's product is read from its hidden slots, and a tens index of
                    // 0 is treated as no tens digit.
                    int result2 = 0;
                    if (leftNumbers[index][2].CurrentChildIndex > 0)
                        result2 = (int)leftNumbers[index][2].CurrentChildIndex * 10;
                    result2 += (int)leftNumbers[index][3].CurrentChildIndex;

                    // The comparison uses product values, not positions, so any calculation whose
                    // product equals the panel's is accepted.
                    if (result1 == result2)
                    {
                        leftNumberClickIndex = index;
                        target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                        // Locks both this number and the panel it matched, so neither can be
                        // picked again this round.
                        if (leftBgClickIndex > -1)
                        {
                            canLeftNumberClick = false;
                            canLeftBgClick = false;
                        }

                        if (rightBgClickIndex > -1)
                        {
                            canLeftNumberClick = false;
                            canRightBgClick = false;
                        }

                        Debug.Log("GOOD CLICK");
                        sManager.Play(goodFXClip);

                        leftNumberClickIndex = index;
                        target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                        // Shows the product, including the tens slot only when it is nonzero, so
                        // single-digit products show one digit.
                        if (leftNumbers[leftNumberClickIndex][2].CurrentChildIndex > 0)
                            leftNumbers[leftNumberClickIndex][2].gameObject.SetActive(true);
                        leftNumbers[leftNumberClickIndex][3].gameObject.SetActive(true);

                        canLeftNumberClick = false;

                        // rightNumberClickIndex is -1 here. CheckIfAllSelected uses its index
                        // arguments only when all four groups are locked.
                        CheckIfAllSelected(index, rightNumberClickIndex, target.transform.position);
                    }
                    else
                    {
                        // Plays the bad sound and costs a life. On the last life, input stops and
                        // die(0) is called; otherwise this object is barred until putQ starts a
                        // new round. The existing picks stay as they were.
                        Debug.Log("BAD CLICK");
                        sManager.Play(badFXClip);

                        if (lifeHUD.decreaseLifes() == 0)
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
                else // bg + right number
                {
                    // A right number is already confirmed against the panel, so matching the right
                    // number's product is enough.
                    int result1 = 0;
                    if (leftNumbers[index][2].CurrentChildIndex > 0)
                        result1 = (int)leftNumbers[index][2].CurrentChildIndex * 10;
                    result1 += (int)leftNumbers[index][3].CurrentChildIndex;

                    int result2 = 0;
                    if (rightNumbers[rightNumberClickIndex][2].CurrentChildIndex > 0)
                        result2 = (int)rightNumbers[rightNumberClickIndex][2].CurrentChildIndex * 10;
                    result2 += (int)rightNumbers[rightNumberClickIndex][3].CurrentChildIndex;

                    if (result1 == result2)
                    {
                        Debug.Log("GOOD CLICK");
                        sManager.Play(goodFXClip);

                        leftNumberClickIndex = index;
                        target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                        if (leftNumbers[leftNumberClickIndex][2].CurrentChildIndex > 0)
                            leftNumbers[leftNumberClickIndex][2].gameObject.SetActive(true);
                        leftNumbers[leftNumberClickIndex][3].gameObject.SetActive(true);

                        canLeftNumberClick = false;

                        CheckIfAllSelected(index, rightNumberClickIndex, target.transform.position);
                    }
                    else
                    {
                        Debug.Log("BAD CLICK");
                        sManager.Play(badFXClip);

                        if (lifeHUD.decreaseLifes() == 0)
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
            else if ((leftNumberClickIndex > -1 && canLeftBgClick && canRightBgClick) || leftNumberClickIndex == -1)
            {
                // No panel is picked, so the pick is only recorded and tinted, with no check and
                // no life cost.
                leftNumberClickIndex = index;
                target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                if (leftBgClickIndex > -1)
                {
                    canLeftNumberClick = false;
                    canLeftBgClick = false;
                }

                if (rightBgClickIndex > -1)
                {
                    canLeftNumberClick = false;
                    canRightBgClick = false;
                }
            }
        }
    }

    /// <summary>
    /// Handles a press on a right calculation, mirroring LeftNumberClicked with the roles of left
    /// and right numbers swapped. An unanchored left pick is dropped, and a pick made while a panel
    /// is selected is checked against that panel or against the confirmed left number.
    /// </summary>
    private void RightNumberClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && canRightNumberClick && !alreadyClicked.Contains(target))
        {
            if (rightNumberClickIndex > -1 && leftBgClickIndex == -1 && rightBgClickIndex == -1)
            {
                rightNumbersParents[rightNumberClickIndex].GetComponent<SpriteRenderer>().color = Color.white;
            }

            // Drops a left pick that has no panel, so a lone number can never pair with another
            // number.
            if (leftNumberClickIndex > -1 && leftBgClickIndex == -1 && rightBgClickIndex == -1)
            {
                leftNumbersParents[leftNumberClickIndex].GetComponent<SpriteRenderer>().color = Color.white;
                leftNumberClickIndex = -1;
                canLeftNumberClick = true;
            }

            var index = Array.IndexOf(rightNumbersParents, target);

            // check for number + bg match
            if (leftBgClickIndex > -1 || rightBgClickIndex > -1)
            {
                // Only a panel is confirmed so far, so this right number is compared with the
                // picked panel's robot digits.
                if (leftNumberClickIndex == -1) // bg + right number
                {
                    var robotNumbers = leftBgClickIndex > -1 ? robotLeftNumbers : robotRightNumbers;
                    var robotPos = leftBgClickIndex > -1 ? leftBgClickIndex : rightBgClickIndex;

                    int result1 = 0;
                    // Here the robot's tens digit counts when its child index is above zero,
                    // rather than when its object is active.
                    if (robotNumbers[robotPos][0].CurrentChildIndex > 0)
                        result1 = (int)robotNumbers[robotPos][0].CurrentChildIndex * 10;
                    result1 += (int)robotNumbers[robotPos][1].CurrentChildIndex;

                    int result2 = 0;
                    if (rightNumbers[index][2].CurrentChildIndex > 0)
                        result2 = (int)rightNumbers[index][2].CurrentChildIndex * 10;
                    result2 += (int)rightNumbers[index][3].CurrentChildIndex;

                    if (result1 == result2)
                    {
                        rightNumberClickIndex = index;
                        target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                        // Locks this number together with the panel that confirmed it.
                        if (leftBgClickIndex > -1)
                        {
                            canRightNumberClick = false;
                            canLeftBgClick = false;
                        }

                        if (rightBgClickIndex > -1)
                        {
                            canRightNumberClick = false;
                            canRightBgClick = false;
                        }

                        Debug.Log("GOOD CLICK");
                        sManager.Play(goodFXClip);

                        rightNumberClickIndex = index;
                        target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                        // Shows the product digits, with the tens slot only when it is nonzero.
                        if (rightNumbers[rightNumberClickIndex][2].CurrentChildIndex > 0)
                            rightNumbers[rightNumberClickIndex][2].gameObject.SetActive(true);
                        rightNumbers[rightNumberClickIndex][3].gameObject.SetActive(true);

                        canRightNumberClick = false;

                        CheckIfAllSelected(leftNumberClickIndex, index, target.transform.position);
                    }
                    else
                    {
                        // A wrong match costs a life. It ends the game at zero lives and otherwise
                        // bars this object for the round.
                        Debug.Log("BAD CLICK");
                        sManager.Play(badFXClip);

                        if (lifeHUD.decreaseLifes() == 0)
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
                else // bg + left number
                {
                    // The left number is already confirmed against the panel, so this right number
                    // only needs to equal its product.
                    int result1 = 0;
                    if (rightNumbers[index][2].CurrentChildIndex > 0)
                        result1 = (int)rightNumbers[index][2].CurrentChildIndex * 10;
                    result1 += (int)rightNumbers[index][3].CurrentChildIndex;

                    int result2 = 0;
                    if (leftNumbers[leftNumberClickIndex][2].CurrentChildIndex > 0)
                        result2 = (int)leftNumbers[leftNumberClickIndex][2].CurrentChildIndex * 10;
                    result2 += (int)leftNumbers[leftNumberClickIndex][3].CurrentChildIndex;

                    if (result1 == result2)
                    {
                        Debug.Log("GOOD CLICK");
                        sManager.Play(goodFXClip);

                        rightNumberClickIndex = index;
                        target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                        if (rightNumbers[rightNumberClickIndex][2].CurrentChildIndex > 0)
                            rightNumbers[rightNumberClickIndex][2].gameObject.SetActive(true);
                        rightNumbers[rightNumberClickIndex][3].gameObject.SetActive(true);

                        canRightNumberClick = false;

                        CheckIfAllSelected(leftNumberClickIndex, index, target.transform.position);
                    }
                    else
                    {
                        Debug.Log("BAD CLICK");
                        sManager.Play(badFXClip);

                        if (lifeHUD.decreaseLifes() == 0)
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
            else if ((rightNumberClickIndex > -1 && canLeftBgClick && canRightBgClick) || rightNumberClickIndex == -1)
            {
                // No panel is picked, so the pick is only recorded and tinted.
                rightNumberClickIndex = index;
                target.gameObject.GetComponent<SpriteRenderer>().color = clickedColor;

                if (leftBgClickIndex > -1)
                {
                    canRightNumberClick = false;
                    canLeftBgClick = false;
                }

                if (rightBgClickIndex > -1)
                {
                    canRightNumberClick = false;
                    canRightBgClick = false;
                }
            }
        }
    }

    /// <summary>
    /// Handles a press on a left robot panel. If no number is picked, it only records the panel and
    /// drops a right panel that has no number. If a number is picked, it compares that number's
    /// product with this robot's left digits; on a match it locks both, shows the number's product
    /// and checks whether the round is complete.
    /// </summary>
    private void LeftBgClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && canLeftBgClick && !alreadyClicked.Contains(target))
        {
            // Removes the tint from an earlier left panel pick.
            if (leftBgClickIndex > -1)
            {
                leftBgs[leftBgClickIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
            }

            // Two panels without a number do not pair, so an unanchored right panel is dropped.
            if (rightBgClickIndex > -1 && leftNumberClickIndex == -1 && rightNumberClickIndex == -1)
            {
                rightBgs[rightBgClickIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
                rightBgClickIndex = -1;
                canRightBgClick = true;
            }

            // The index in leftBgs also selects the robotLeftNumbers entry, so both arrays must
            // share one order.
            var index = Array.IndexOf(leftBgs, target);

            // check number + bg match
            if (leftNumberClickIndex > -1 || rightNumberClickIndex > -1)
            {
                // If both numbers are picked, the left one is compared.
                var numbers = leftNumberClickIndex > -1 ? leftNumbers : rightNumbers;
                var numberIndex = leftNumberClickIndex > -1 ? leftNumberClickIndex : rightNumberClickIndex;

                int result1 = 0;
                if (robotLeftNumbers[index][0].CurrentChildIndex > 0)
                    result1 = (int)robotLeftNumbers[index][0].CurrentChildIndex * 10;
                result1 += (int)robotLeftNumbers[index][1].CurrentChildIndex;

                int result2 = 0;
                if (numbers[numberIndex][2].CurrentChildIndex > 0)
                    result2 = (int)numbers[numberIndex][2].CurrentChildIndex * 10;
                result2 += (int)numbers[numberIndex][3].CurrentChildIndex;

                if (result1 == result2)
                {
                    // Locks the number that matched and shows its hidden product digits.
                    if (leftNumberClickIndex > -1)
                    {
                        canLeftNumberClick = false;

                        if (leftNumbers[leftNumberClickIndex][2].CurrentChildIndex > 0)
                            leftNumbers[leftNumberClickIndex][2].gameObject.SetActive(true);
                        leftNumbers[leftNumberClickIndex][3].gameObject.SetActive(true);
                    }
                    else
                    {
                        canRightNumberClick = false;

                        if (rightNumbers[rightNumberClickIndex][2].CurrentChildIndex > 0)
                            rightNumbers[rightNumberClickIndex][2].gameObject.SetActive(true);
                        rightNumbers[rightNumberClickIndex][3].gameObject.SetActive(true);
                    }

                    Debug.Log("GOOD CLICK");

                    sManager.Play(goodFXClip);

                    leftBgClickIndex = index;
                    // The tinted sprite is the current child of the ObjectSequence on the panel's
                    // first child.
                    target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = clickedColor;
                    canLeftBgClick = false;

                    // The four lock flags, not these indices, decide whether the round completes.
                    CheckIfAllSelected(leftNumberClickIndex, rightNumberClickIndex, target.transform.position);
                }
                else
                {
                    // A wrong match costs a life. It ends the game at zero lives and otherwise
                    // bars this panel until the next round.
                    Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);

                    if (lifeHUD.decreaseLifes() == 0)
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
            else
            {
                // No number is picked, so the panel is only recorded and tinted.
                leftBgClickIndex = index;
                target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = clickedColor;

                if (leftNumberClickIndex > -1)
                {
                    canLeftBgClick = false;
                    canLeftNumberClick = false;
                }

                if (rightNumberClickIndex > -1)
                {
                    canLeftBgClick = false;
                    canRightNumberClick = false;
                }
            }
        }
    }

    /// <summary>
    /// Handles a press on a right robot panel, mirroring LeftBgClick. It compares against the
    /// robotRightNumbers entry at the panel's index and drops an unanchored left panel.
    /// </summary>
    private void RightBgClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && canRightBgClick && !alreadyClicked.Contains(target))
        {
            if (rightBgClickIndex > -1)
            {
                rightBgs[rightBgClickIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
            }

            // Drops a left panel that has no number, since two panels alone never pair.
            if (leftBgClickIndex > -1 && leftNumberClickIndex == -1 && rightNumberClickIndex == -1)
            {
                leftBgs[leftBgClickIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
                leftBgClickIndex = -1;
                canLeftBgClick = true;
            }

            var index = Array.IndexOf(rightBgs, target);

            // check number + bg match
            if (leftNumberClickIndex > -1 || rightNumberClickIndex > -1)
            {
                var numbers = leftNumberClickIndex > -1 ? leftNumbers : rightNumbers;
                var numberIndex = leftNumberClickIndex > -1 ? leftNumberClickIndex : rightNumberClickIndex;

                int result1 = 0;
                // Start wrote the same product into this right half as into the left half at this
                // index.
                if (robotRightNumbers[index][0].CurrentChildIndex > 0)
                    result1 = (int)robotRightNumbers[index][0].CurrentChildIndex * 10;
                result1 += (int)robotRightNumbers[index][1].CurrentChildIndex;

                int result2 = 0;
                if (numbers[numberIndex][2].CurrentChildIndex > 0)
                    result2 = (int)numbers[numberIndex][2].CurrentChildIndex * 10;
                result2 += (int)numbers[numberIndex][3].CurrentChildIndex;

                if (result1 == result2)
                {
                    if (leftNumberClickIndex > -1)
                    {
                        canLeftNumberClick = false;

                        if (leftNumbers[leftNumberClickIndex][2].CurrentChildIndex > 0)
                            leftNumbers[leftNumberClickIndex][2].gameObject.SetActive(true);
                        leftNumbers[leftNumberClickIndex][3].gameObject.SetActive(true);
                    }
                    else
                    {
                        canRightNumberClick = false;

                        if (rightNumbers[rightNumberClickIndex][2].CurrentChildIndex > 0)
                            rightNumbers[rightNumberClickIndex][2].gameObject.SetActive(true);
                        rightNumbers[rightNumberClickIndex][3].gameObject.SetActive(true);
                    }

                    Debug.Log("GOOD CLICK");
                    sManager.Play(goodFXClip);

                    rightBgClickIndex = index;
                    target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = clickedColor;
                    // Locks this panel so it cannot be picked again this round.
                    canRightBgClick = false;

                    CheckIfAllSelected(leftNumberClickIndex, rightNumberClickIndex, target.transform.position);
                }
                else
                {
                    Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);

                    if (lifeHUD.decreaseLifes() == 0)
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
            else
            {
                // No number is picked, so the panel is only recorded and tinted.
                rightBgClickIndex = index;
                target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = clickedColor;

                if (leftNumberClickIndex > -1)
                {
                    canRightBgClick = false;
                    canLeftNumberClick = false;
                }

                if (rightNumberClickIndex > -1)
                {
                    canRightBgClick = false;
                    canRightNumberClick = false;
                }
            }
        }
    }

    /// <summary>
    /// Completes the round only when all four lock flags are false, meaning both numbers and both
    /// panels have been confirmed against one another. It then turns off input, dims the four
    /// pieces, removes their handlers for the rest of the game, switches both robots' parts to
    /// child 1, counts the round and spawns the success effect.
    /// </summary>
    private void CheckIfAllSelected(int leftNrIndex, int rightNrIndex, Vector3 effectPosition)
    {
        var activate = true;
        if (canLeftNumberClick || canRightNumberClick || canLeftBgClick || canRightBgClick)
        {
            activate = false;
        }

        if (activate)
        {
            canClick = false;

            var number = leftNumbersParents[leftNrIndex].GetComponent<SpriteRenderer>();
            number.color = Color.white;
            // Setting white first clears the clicked tint, so each piece ends as white at alpha
            // 0.5.
            number.color = new Color(number.color.r, number.color.g, number.color.b, 0.5f);
            // Removing the handler retires this calculation. Putting a new list in alreadyClicked
            // does not make it clickable again.
            leftNumbersParents[leftNrIndex].GetComponent<MouseEventSystem>().MouseEvent -= LeftNumberClicked;

            number = rightNumbersParents[rightNrIndex].GetComponent<SpriteRenderer>();
            number.color = Color.white;
            number.color = new Color(number.color.r, number.color.g, number.color.b, 0.5f);
            rightNumbersParents[rightNrIndex].GetComponent<MouseEventSystem>().MouseEvent -= RightNumberClicked;

            // The panel indices come from the fields. They are valid here because a panel's flag
            // is locked only after its index has been set.
            var bg = leftBgs[leftBgClickIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
            bg.color = Color.white;
            bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0.5f);
            bg = rightBgs[rightBgClickIndex].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>();
            bg.color = Color.white;
            bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0.5f);

            leftBgs[leftBgClickIndex].GetComponent<MouseEventSystem>().MouseEvent -= LeftBgClick;
            rightBgs[rightBgClickIndex].GetComponent<MouseEventSystem>().MouseEvent -= RightBgClick;

            robotLeftParts[leftBgClickIndex].setCurrentChildIndex(1);
            robotRightParts[rightBgClickIndex].setCurrentChildIndex(1);

            score++;

            // input stays off until GoodEffectDone, raised when the effect finishes, either ends
            // the game or starts the next round through putQ.
            ParticleSystemCleaner effect = Instantiate(goodEffectPrefab, effectPosition, Quaternion.identity);
            effect.ParticleSystemDone += GoodEffectDone;
        }
    }

    /// <summary>
    /// Runs when the success effect finishes. Once score reaches the length of leftNumbersParents
    /// (for example, the fourth round with four parents), die(1) ends the game. Otherwise every
    /// pick and lock is cleared and putQ starts the next round.
    /// </summary>
    private void GoodEffectDone(ParticleSystemEvent target)
    {
        if (score >= leftNumbersParents.Length)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            leftNumberClickIndex = -1;
            rightNumberClickIndex = -1;
            leftBgClickIndex = -1;
            rightBgClickIndex = -1;

            canLeftNumberClick = true;
            canRightNumberClick = true;
            canLeftBgClick = true;
            canRightBgClick = true;

            putQ();
        }
    }

    /// <summary>
    /// Starts input for a round. A fresh alreadyClicked list clears the objects barred in the
    /// previous round, and canClick turns input back on. It is called from Start and after every
    /// round except the last.
    /// </summary>
    void putQ()
    {
        alreadyClicked = new List<GameObject>();
        canClick = true;
    }
}
