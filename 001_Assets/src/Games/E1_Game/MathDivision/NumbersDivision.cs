/*
 * A division board where every equation is generated up front. Each slot takes a tens digit, a
 * units digit and a divisor from one shared randomizer and redraws until the division is exact
 * with a quotient below 10. Pads are labelled 0 and up, and a pad's position in PadCiliders is the
 * guess. A right answer disables the pads and runs GetRezultat. That coroutine fades the current
 * layer and operation, and after two seconds shows the next operation, moves the robot, advances
 * index and LayerIndex, and re-enables the pads while LayerIndex is at most 5. A wrong answer only
 * reveals the result slot.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using DG.Tweening;

using UnityEngine;

public class NumbersDivision : MonoBehaviour
{
    Randomizer NumberSequence = new Randomizer(1, 9, false);
    
    public GameObject NumPad;
    public GameObject[] PadCiliders;
    public ObjectSequence[] LeftZeciNumbers;
    public ObjectSequence[] LeftUnitatiNumbers;
    public ObjectSequence[] RightNumbers;
    public ObjectSequence[] NumberResul;
    public GameObject[] hideRezultat;
    public GameObject[] DisabledOperations;
    public GameObject[] operatori;
    ObjectSequence[] numbers;
    int TargetIndex;
    int quotient;
    public GameObject Robot;
    public GameObject StrechPsFx;
    public GameObject[] Layers;
    public GameObject[] RobotPositions;
    int index;
    int Modulo;
    int LayerIndex;
    int showRezultat;
    int firstIndex;
    int CurentIndex;
    int RobotPosIndex = -1;
    int FirstCifra ;
    // Use this for initialization
    void Start()
    {
        DoStart();
    }

    public void DoStart()
    {

        // Every slot is generated here, so quotient ends up holding only the last slot's value.
        for (int i = 0; i < LeftZeciNumbers.Length; i++)
        {
            Getnumbers(i);
        }



        int n = 0;
        numbers = NumPad.GetComponentsInChildren<ObjectSequence>();
        // Pad children are numbered 0, 1, 2… in order, matching the PadCiliders positions that
        // Calculate uses as the guess.
        for (int j = 0; j < numbers.Length; j++)
        {
            numbers[j].setCurrentChildIndex(n++);
        }
        foreach (GameObject pad in PadCiliders)
        {
            pad.AddComponent<MouseEventSystem>().MouseEvent += Calculate;

        }
        // CurentIndex is 0 here, so only the first operation stays visible.
        for (int i = 0; i < DisabledOperations.Length; i++)
        {
            if (i != CurentIndex)
            {
                DisabledOperations[i].SetActive(false);

            }
        }
        // All result slots start hidden and appear on the first click for their slot.
        for (int i = 0; i < hideRezultat.Length; i++)
        {
            hideRezultat[i].SetActive(false);

        }
    }

    /// <summary>
    /// Three draws come from one randomizer, each preceded by a reset if it is exhausted. The
    /// values are then read back from the displays. With 6, 3, 7: 63 % 7 = 0 and 63 / 7 = 9,
    /// accepted. With 9, 9, 1: the quotient is 99, so the slot is redrawn.
    /// </summary>
    public void Getnumbers(int index)
    {
        if (!NumberSequence.randomRule.hasNumbersLeft())
        {
            NumberSequence.randomRule.Reset();
        }
        int tensDigit = NumberSequence.getRandom(false);
        LeftZeciNumbers[index].setCurrentChildIndex(tensDigit);

        if (!NumberSequence.randomRule.hasNumbersLeft())
        {
            NumberSequence.randomRule.Reset();
        }
        int unitsDigit = NumberSequence.getRandom(false);
        LeftUnitatiNumbers[index].setCurrentChildIndex(unitsDigit);

        if (!NumberSequence.randomRule.hasNumbersLeft())
        {
            NumberSequence.randomRule.Reset();
        }
        int divisorDigit = NumberSequence.getRandom(false);
        RightNumbers[index].setCurrentChildIndex(divisorDigit);

        // CurrentChildIndex is unsigned, so the tens value is built as uint and cast before the
        // integer division.
        uint tensValue = 10 * LeftZeciNumbers[index].CurrentChildIndex;
        int unitsValue = (int)LeftUnitatiNumbers[index].CurrentChildIndex;
        int numerator = (int)tensValue + unitsValue;
        int Numitor = (int)RightNumbers[index].CurrentChildIndex;
        Modulo = numerator % Numitor;
        quotient = numerator / Numitor;
        while (Modulo != 0 || quotient >= 10)
        {
            if (!NumberSequence.randomRule.hasNumbersLeft())
            {
                NumberSequence.randomRule.Reset();
            }
            tensDigit = NumberSequence.getRandom(false);
            LeftZeciNumbers[index].setCurrentChildIndex(tensDigit);

            if (!NumberSequence.randomRule.hasNumbersLeft())
            {
                NumberSequence.randomRule.Reset();
            }
            unitsDigit = NumberSequence.getRandom(false);
            LeftUnitatiNumbers[index].setCurrentChildIndex(unitsDigit);

            if (!NumberSequence.randomRule.hasNumbersLeft())
            {
                NumberSequence.randomRule.Reset();
            }
            divisorDigit = NumberSequence.getRandom(false);
            RightNumbers[index].setCurrentChildIndex(divisorDigit);

            tensValue = 10 * LeftZeciNumbers[index].CurrentChildIndex;
            unitsValue = (int)LeftUnitatiNumbers[index].CurrentChildIndex;
            numerator = (int)tensValue + unitsValue;
            Numitor = (int)RightNumbers[index].CurrentChildIndex;
            Modulo = numerator % Numitor;
            quotient = numerator / Numitor;

        }
        Debug.Log(numerator.ToString() + ":" + Numitor.ToString() + "=" + quotient.ToString());
    }
    /// <summary>
    /// Before the yield, CurentIndex and showRezultat still point at the solved equation, because
    /// Calculate advances them after starting this coroutine. After the two-second wait they
    /// already point at the next one.
    /// </summary>
    IEnumerator GetRezultat()
    {
        // index is still the solved slot here, so the first effect appears at RobotPositions[0].
        Instantiate(StrechPsFx, RobotPositions[index].transform.position, Quaternion.identity);
        ObjectSequence[] disabled = DisabledOperations[CurentIndex].GetComponentsInChildren<ObjectSequence>();
        ObjectSequence[] results = hideRezultat[showRezultat].GetComponentsInChildren<ObjectSequence>();

        SpriteRenderer[] disabledRenderers = DisabledOperations[CurentIndex].GetComponentsInChildren<SpriteRenderer>();

        Layers[LayerIndex].GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);

        for (int i = 0; i < disabled.Length; i++)
        {
            disabled[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        }

        for (int i = 0; i < disabledRenderers.Length; i++)
        {
            disabledRenderers[i].GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);

        }

        for (int i = 0; i < results.Length; i++)
        {
            results[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        }
        yield return new WaitForSeconds(2f);
        // CurentIndex has already advanced by now, so this reveals the next operation.
        DisabledOperations[CurentIndex].SetActive(true);

        // RobotPosIndex starts at -1 and is advanced by Calculate, so the first move goes to
        // RobotPositions[0].
        Robot.transform.DOMove(RobotPositions[RobotPosIndex].transform.position, 1f).SetEase(Ease.Linear);

        index++;
        Layers[LayerIndex].SetActive(false);
        LayerIndex++;
        foreach (GameObject pad in PadCiliders)
            pad.GetComponent<BoxCollider2D>().enabled = LayerIndex <= 5;
    }
    void Calculate(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            TargetIndex = Array.IndexOf(PadCiliders, target);
            // The quotient is recomputed from the current slot's displayed digits, because the
            // field holds the last generated slot's value. For 6, 3 and 7 it gives 9.
            quotient = (int)(10 * LeftZeciNumbers[index].CurrentChildIndex + LeftUnitatiNumbers[index].CurrentChildIndex) / (int)RightNumbers[index].CurrentChildIndex;
            // The guess is shown before it is checked, so wrong answers also appear in the result
            // slot.
            NumberResul[index].setCurrentChildIndex(TargetIndex);
            if (quotient == TargetIndex)
            {
                Debug.Log("Good Answer");
                foreach (GameObject pad in PadCiliders)
                    pad.GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(GetRezultat());
                hideRezultat[showRezultat].SetActive(true);
                showRezultat++;
                RobotPosIndex++;
                CurentIndex++;
                // LayerIndex is checked before this round's coroutine increments it after its
                // wait.
                if (LayerIndex >= 5)
                {
                    Debug.Log("END GAME, GOOD");
                    foreach (GameObject pad in PadCiliders)
                        pad.GetComponent<BoxCollider2D>().enabled = false;

                }

            }
            else
            {
                Debug.Log("Bad Answer");
                // A wrong answer reveals the slot without advancing or costing anything, and the
                // pads stay clickable.
                hideRezultat[showRezultat].SetActive(true);
            }
        }
    }


}
