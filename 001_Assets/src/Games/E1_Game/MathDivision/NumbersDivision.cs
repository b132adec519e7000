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
    int sum;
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

        for (int i = 0; i < LeftZeciNumbers.Length; i++)
        {
            Getnumbers(i);
        }



        int n = 0;
        numbers = NumPad.GetComponentsInChildren<ObjectSequence>();
        for (int j = 0; j < numbers.Length; j++)
        {
            numbers[j].setCurrentChildIndex(n++);
        }
        foreach (GameObject pad in PadCiliders)
        {
            pad.AddComponent<MouseEventSystem>().MouseEvent += Calculate;

        }
        for (int i = 0; i < DisabledOperations.Length; i++)
        {
            if (i != CurentIndex)
            {
                DisabledOperations[i].SetActive(false);

            }
        }
        for (int i = 0; i < hideRezultat.Length; i++)
        {
            hideRezultat[i].SetActive(false);

        }
    }

    public void Getnumbers(int index)
    {
        if (!NumberSequence.randomRule.hasNumbersLeft())
        {
            NumberSequence.randomRule.Reset();
        }
        int num1 = NumberSequence.getRandom(false);
        LeftZeciNumbers[index].setCurrentChildIndex(num1);

        if (!NumberSequence.randomRule.hasNumbersLeft())
        {
            NumberSequence.randomRule.Reset();
        }
        int num2 = NumberSequence.getRandom(false);
        LeftUnitatiNumbers[index].setCurrentChildIndex(num2);

        if (!NumberSequence.randomRule.hasNumbersLeft())
        {
            NumberSequence.randomRule.Reset();
        }
        int num3 = NumberSequence.getRandom(false);
        RightNumbers[index].setCurrentChildIndex(num3);

        uint numerator = 10 * LeftZeciNumbers[index].CurrentChildIndex;
        int N1 = (int)LeftUnitatiNumbers[index].CurrentChildIndex;
        int numerator2 = (int)numerator + N1;
        int Numitor = (int)RightNumbers[index].CurrentChildIndex;
        Modulo = numerator2 % Numitor;
        sum = numerator2 / Numitor;
        while (Modulo != 0 || sum >= 10)
        {
            if (!NumberSequence.randomRule.hasNumbersLeft())
            {
                NumberSequence.randomRule.Reset();
            }
            num1 = NumberSequence.getRandom(false);
            LeftZeciNumbers[index].setCurrentChildIndex(num1);

            if (!NumberSequence.randomRule.hasNumbersLeft())
            {
                NumberSequence.randomRule.Reset();
            }
            num2 = NumberSequence.getRandom(false);
            LeftUnitatiNumbers[index].setCurrentChildIndex(num2);

            if (!NumberSequence.randomRule.hasNumbersLeft())
            {
                NumberSequence.randomRule.Reset();
            }
            num3 = NumberSequence.getRandom(false);
            RightNumbers[index].setCurrentChildIndex(num3);

            numerator = 10 * LeftZeciNumbers[index].CurrentChildIndex;
            N1 = (int)LeftUnitatiNumbers[index].CurrentChildIndex;
            numerator2 = (int)numerator + N1;
            Numitor = (int)RightNumbers[index].CurrentChildIndex;
            Modulo = numerator2 % Numitor;
            sum = numerator2 / Numitor;

        }
        Debug.Log(numerator2.ToString() + ":" + Numitor.ToString() + "=" + sum.ToString());
    }
    IEnumerator GetRezultat()
    {
        Instantiate(StrechPsFx, RobotPositions[index].transform.position, Quaternion.identity);
        ObjectSequence[] disabled = DisabledOperations[CurentIndex].GetComponentsInChildren<ObjectSequence>();
        ObjectSequence[] results = hideRezultat[showRezultat].GetComponentsInChildren<ObjectSequence>();

        SpriteRenderer[] disabled2 = DisabledOperations[CurentIndex].GetComponentsInChildren<SpriteRenderer>();

        Layers[LayerIndex].GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);

        for (int i = 0; i < disabled.Length; i++)
        {
            disabled[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        }

        for (int i = 0; i < disabled2.Length; i++)
        {
            disabled2[i].GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);

        }

        for (int i = 0; i < results.Length; i++)
        {
            results[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetEase(Ease.Linear);
        }
        yield return new WaitForSeconds(2f);
        DisabledOperations[CurentIndex].SetActive(true);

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
            sum = (int)(10 * LeftZeciNumbers[index].CurrentChildIndex + LeftUnitatiNumbers[index].CurrentChildIndex) / (int)RightNumbers[index].CurrentChildIndex;
            NumberResul[index].setCurrentChildIndex(TargetIndex);
            if (sum == TargetIndex)
            {
                Debug.Log("Good Answer");
                foreach (GameObject pad in PadCiliders)
                    pad.GetComponent<BoxCollider2D>().enabled = false;
                StartCoroutine(GetRezultat());
                hideRezultat[showRezultat].SetActive(true);
                showRezultat++;
                RobotPosIndex++;
                CurentIndex++;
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
                hideRezultat[showRezultat].SetActive(true);
            }
        }
    }


}
