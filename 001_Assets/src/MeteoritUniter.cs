/*
 * Runs a merge game. Meteors spawn on a timer at clear spots and drift endlessly between random
 * points. Two clicked meteors of the same type fly to their midpoint and become one meteor of the
 * next type. A merge that yields the last prefab type drops that meteor and adds one to the
 * progress bar; reaching toCollect ends in die(1), and reaching maxMeteorCount on screen ends in
 * die(0). meteorsOnScreen is shared by spawning, spacing, sort order and merging, and
 * firstSelected holds the pending half of a pair between clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Visual;
using SelbeRio.Events;
using DG.Tweening;

public class MeteoritUniter : MainGameScript
{
    public Meteor[] meteorPrefabs;

    public Transform upperSpawnLimit;
    public Transform lowerSpawnLimit;
    public Transform bar;

    public float meteorSpawnIntervalMin = 3.0f;
    public float meteorSpawnIntervalMax = 6.0f;
    public int toCollect = 15;
    public int maxMeteorCount = 40;

    [ReadOnly] public int collectedMeteors = 0;

    /// <summary>
    /// Minimum spacing in world units between a new point and every listed meteor's current
    /// position and destination.
    /// </summary>
    private const float MIN_DISTANCE = 0.45f;

    /// <summary>
    /// Sets the upper bound, spawnFirst - 1, of the randomizer that picks the types of spawned
    /// meteors.
    /// </summary>
    private int spawnFirst = 2;
    private Randomizer meteorSpawnTypeRandom;

    private List<Meteor> meteorsOnScreen = new List<Meteor>();

    private Meteor firstSelected;
    private TimeCalculator tCalc = new TimeCalculator(1f, 2f);

    private void Start()
    {
        renderBar();
        meteorSpawnTypeRandom = new Randomizer(0, spawnFirst - 1, false);
        spawnMeteor();
    }

    private void spawnMeteor()
    {
        // Nothing reschedules after this return, so the spawn timer chain ends once enough meteors
        // are collected.
        if (collectedMeteors >= toCollect) return;
        if (meteorsOnScreen.Count >= maxMeteorCount)
        {
            Debug.Log("Screen is full!");
            die(0);
            return;
        }

        bool locationFound = false;
        Vector3 position1 = Vector3.zero, position2 = Vector3.zero;
        while (!locationFound)
        {
            position1 = getRandomPosition();
            position2 = getRandomPosition();
             locationFound = isGoodLocation(position1) && isGoodLocation(position2);
        }

        Meteor meteor = Instantiate(meteorPrefabs[meteorSpawnTypeRandom.getRandom(true)]);
        meteor.transform.position = position1;
        meteor.gameObject.AddComponent<MeteorMouseEvent>().MouseEvent += new GenericMouseEvent<Meteor>.MouseDelegate(doMeteorClick);
        // The order is taken before the Add, so the new meteor's own default order is not counted
        // as used.
        meteor.sortOder = getLowestSortingOrder();
        moveMeteorToRandom(meteor);
        meteorsOnScreen.Add(meteor);
        if (!gameIsDead)
        {
            Invoke("spawnMeteor", Random.Range(meteorSpawnIntervalMin, meteorSpawnIntervalMax));
        }
    }

    private void doMeteorClick(Meteor target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && target.Selectable)
        {
            if (firstSelected == null)
            {
                firstSelected = target;
                firstSelected.Selected = true;
            } 
            else
            {
                if (firstSelected == target)
                {
                    firstSelected.Selected = false;
                    firstSelected = null; //reset
                }
                else
                {
                    // The first pick's tweens are killed so its OnComplete no longer starts
                    // another wander, and both meteors become unselectable so no click can reuse
                    // them while they fly.
                    if (target.meteorType == firstSelected.meteorType) 
                    {
                        target.Selected = true;

                        MeteorPair pair = new MeteorPair(firstSelected, target);

                        Vector3 pairPoint = Geom.getMidPont(firstSelected.transform.position, target.transform.position);
                        // A fifth of tCalc's time for that distance. Both meteors are equally far
                        // from the midpoint, so their tweens end together, and only the second
                        // tween's completion calls doneUniteTween.
                        float time = tCalc.calcTime(firstSelected.transform.position, pairPoint) / 5;

                        firstSelected.transform.DOKill();
                        target.transform.DOKill();
                        
                        target.Selected = false;
                        firstSelected.Selected = false;
                        target.Selectable = false;
                        firstSelected.Selectable = false;

                        firstSelected.transform.DOMove(pairPoint, time).SetEase(Ease.Linear);
                        target.transform.DOMove(pairPoint, time).SetEase(Ease.Linear).OnComplete(() => { doneUniteTween(pair); });

                        firstSelected = null; //reset
                    } else
                    {
                        // The second meteor is never marked, and the pending first pick is
                        // dropped.
                        Debug.Log("Bad selection!");
                        firstSelected.Selected = false;
                        firstSelected = null; //reset
                    }
                }
            }
        }
    }

    private void renderBar()
    {
        // The float cast avoids integer division; for example, 6 of 15 collected gives a y scale
        // of 0.4.
        Vector3 barScale = new Vector3(1, (float)collectedMeteors / toCollect, 1);
        bar.localScale = barScale;
    }

    private void doneUniteTween(MeteorPair pair)
    {
        // Both meteors now sit at the midpoint, so the first one's position places the new meteor;
        // for example, two type-1 meteors make one of type 2.
        int newMeteorType = pair.Meteors[0].meteorType + 1;
        Vector3 originalPosition = pair.Meteors[0].transform.position;

        meteorsOnScreen.Remove(pair.Meteors[0]);
        meteorsOnScreen.Remove(pair.Meteors[1]);

        Destroy(pair.Meteors[0].gameObject);
        Destroy(pair.Meteors[1].gameObject);

        Meteor newMeteor = Instantiate(meteorPrefabs[newMeteorType]);
        newMeteor.transform.position = originalPosition;

        // Final-type meteors are not added to meteorsOnScreen and get no click handler, so they
        // cannot be merged again; each falls to y = -10 in a tenth of tCalc's time.
        if (newMeteorType == meteorPrefabs.Length - 1)
        {
            Vector3 fallPosition = originalPosition;
            fallPosition.y = -10;
            float time = tCalc.calcTime(originalPosition, fallPosition) / 10;
            newMeteor.transform.DOMove(fallPosition, time).OnComplete(doneFallTween);
            // The count rises only up to toCollect; a final meteor made after that makes every
            // remaining meteor unselectable instead.
            if (collectedMeteors < toCollect)
            {
                collectedMeteors++;
                renderBar();
            } else
            {
                foreach (Meteor m in meteorsOnScreen)
                {
                    m.Selectable = false;
                }
            }            
        } else
        {
            newMeteor.sortOder = getLowestSortingOrder();
            meteorsOnScreen.Add(newMeteor);
            moveMeteorToRandom(newMeteor);
            newMeteor.gameObject.AddComponent<MeteorMouseEvent>().MouseEvent += new GenericMouseEvent<Meteor>.MouseDelegate(doMeteorClick);
        }
    }

    private void doneFallTween()
    {
        // Checked when the fall finishes, so die(1) waits until the last collected meteor has
        // dropped.
        if (collectedMeteors >= toCollect)
        {
            Debug.Log("End game good!");
            die(1);
        }
    }

    private void moveMeteorToRandom(Meteor meteor)
    {
        bool locationFound = false;
        Vector3 point = Vector3.zero;
        while (!locationFound)
        {
            point = getRandomPosition();
            // Passing the meteor itself lets isGoodLocation skip it, so its own position and old
            // destination do not block its new point.
            locationFound = isGoodLocation(point, meteor);
        }
        meteor.movingTo = point;
        float time = tCalc.calcTime(meteor.transform.position, point);
        // Each arrival picks a new target, so the wandering goes on until DOKill stops the tween.
        meteor.transform.DOMove(point, time).SetEase(Ease.Linear).OnComplete(() => { moveMeteorToRandom(meteor); });
    }

    private Vector3 getRandomPosition()
    {
        return new Vector3(Random.Range(upperSpawnLimit.position.x, lowerSpawnLimit.position.x), Random.Range(upperSpawnLimit.position.y, lowerSpawnLimit.position.y), 0);
    }

    private bool isGoodLocation(Vector3 positionToCheck, Meteor originalMeteor = null)
    {
        foreach (Meteor m in meteorsOnScreen)
        {
            if (originalMeteor != null && m == originalMeteor) continue;

            if (Vector3.Distance(m.transform.position, positionToCheck) < MIN_DISTANCE || Vector3.Distance(m.movingTo, positionToCheck) < MIN_DISTANCE) return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the smallest non-negative order not in use; for example, orders 0, 1, 3 give 2,
    /// orders 0, 1, 2 give 3, and an empty screen gives 0.
    /// </summary>
    private int getLowestSortingOrder()
    {
        List<int> sortOrders = new List<int>();
        foreach (Meteor m in meteorsOnScreen)
        {
            sortOrders.Add(m.sortOder);
        }

        sortOrders.Sort();

        for (int i = 0; i < sortOrders.Count; i++)
        {
            if (sortOrders[i] != i) return i;
        }

        return sortOrders.Count;
    }
}
