using DG.Tweening;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using System.Collections;
using UnityEngine;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Events;

public class BirdsSelection : MainGameScript
{
    public LifeHUD lifes;
    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence birds;
    public ObjectSequence operators;
    Randomizer setFirstNumber = new Randomizer(1, 9);
    Randomizer setSecondNumber = new Randomizer(1, 9);
    Randomizer setOperator;
    Randomizer setBirds;
   

    public ObjectSequence firstNumberSute;
    public ObjectSequence FirstnumbersZeci;
    public ObjectSequence FirstNumbersUnitati;
    ///////////////////////////////////////////////
    public ObjectSequence secondNumberSute;
    public ObjectSequence SecondNumbersZeci;
    public ObjectSequence SecondNumbersUnitati;

    Randomizer setNumbers = new Randomizer(0, 9);
    public ObjectSequence ResultNumberUnitati;
    public ObjectSequence ResultNumbersZeci;
    public ObjectSequence ResultNumbersSute;

    bool unitati_active = true; 
    bool zeci_active = true;
    bool sute_Active = true;
    bool canClick = true;



    public GameObject[] numPad;
    public GameObject punchSmothFX;
    public GameObject StarsYelowFX;

    public GameObject[] backWell;
    public GameObject[] ResultNumbers;

    public GameObject[] CorectAnswerBlocks;
    public GameObject[] GoToPosition;

    public GameObject boxOperation;
    public GameObject Pasari;
    public GameObject back;

    int FinallResult;
    int FirstResult;
    int SecondResult;

    int goodValue;
    int rezultat;
    int Birds_index;
    int minusResult;
     SoundClip clickFXClip;
     SoundClip goodFXClip;
     SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        clickFXClip = SoundManager.getInstance().addSound(clickFX, "SFX");
        goodFXClip = SoundManager.getInstance().addSound(goodFX, "SFX");
        badFXClip = SoundManager.getInstance().addSound(badFX, "SFX");

        setBirds = new Randomizer(birds.children, false);
        Transformer();

        foreach (GameObject c in numPad)
        {
            MouseEventSystem mouseEventSystem = c.AddComponent<MouseEventSystem>();
            mouseEventSystem.MouseEvent += putQ;
        }

    }

    void putQ(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
          
                int ind = System.Array.IndexOf(numPad, target);
            

            Instantiate(punchSmothFX, target.transform.position, Quaternion.identity);

            if (unitati_active == true)
            {
                ResultNumbers[2].SetActive(true);
                ResultNumberUnitati.setCurrentChildIndex(ind);
                backWell[2].SetActive(false);
                unitati_active = false;
     
            }
            else if (zeci_active == true)
            {
                ResultNumbers[1].SetActive(true);
                ResultNumbersZeci.setCurrentChildIndex(ind);
                backWell[1].SetActive(false);
                zeci_active = false;
          
            }

            else if (sute_Active == true)
            {
                ResultNumbers[0].SetActive(true);
                ResultNumbersSute.setCurrentChildIndex(ind);
                backWell[0].SetActive(false);
                sute_Active = false;
          
            }

            if (ResultNumbers[0].activeSelf == true &&
                            ResultNumbers[1].activeSelf == true &&
                            ResultNumbers[2].activeSelf == true)
            {
                uint unitati = ResultNumberUnitati.CurrentChildIndex;
                int zeci = (int)ResultNumbersZeci.CurrentChildIndex;
                int sute = (int)ResultNumbersSute.CurrentChildIndex;

                int s = 100 * sute;
                int le = 10 * zeci;
                int d = (int)unitati;
                FinallResult = s + le + d;


                if (operators.CurrentChildIndex == 0)
                {
                    if (FirstResult + SecondResult == FinallResult)
                    {

                        Debug.Log("Good Response");
                        goodFXClip.Play();
                      
                        CorectAnswerBlocks[goodValue].transform.DOMove(GoToPosition[goodValue].transform.position, 1f).SetEase(Ease.InBack);
                        goodValue++;

                        StartCoroutine(FX());
                        foreach(GameObject c in numPad)
                        {
                            c.GetComponent<BoxCollider2D>().enabled = false;
                        }
                        StartCoroutine(CheckForGoodValue());

                    }
                    else
                    {
                        Debug.Log("Bad Response");
                        if (lifes.decreaseLifes() == 0)
                        {
                            die(0);
                #if UNITY_WEBGL
                SelbeRio.Scenes.SceneManager.getInstance().LoadScene("ScoreManager");
                #endif
                		return;
                        }
                        badFXClip.Play();
                        StartCoroutine(CheckForBadValue());
                        foreach (GameObject c in numPad)
                        {
                            c.GetComponent<BoxCollider2D>().enabled = false;
                        }


                    }
                }
                else
                {
                    if (FirstResult - SecondResult == FinallResult)
                    {
                        Debug.Log("Good Response");
                        goodFXClip.Play();

                        CorectAnswerBlocks[goodValue].transform.DOMove(GoToPosition[goodValue].transform.position, 1f).SetEase(Ease.InBack);
                        goodValue++;

                        StartCoroutine(FX());
                        StartCoroutine(CheckForGoodValue());

                        foreach (GameObject c in numPad)
                        {
                            c.GetComponent<BoxCollider2D>().enabled = false;
                        }
                    }
                    else
                    {
                        Debug.Log("Bad Response");
                        if (lifes.decreaseLifes() == 0)
                        {
                            die(0);
                #if UNITY_WEBGL
                SelbeRio.Scenes.SceneManager.getInstance().LoadScene("ScoreManager");
                #endif
                		return;
                        }
                        badFXClip.Play();
                        StartCoroutine(CheckForBadValue());
                        foreach (GameObject c in numPad)
                        {
                            c.GetComponent<BoxCollider2D>().enabled = false;
                        }
                    }
                }
            }
            else
            {
                clickFXClip.Play();
            }

        }
    }

    IEnumerator CheckForBadValue()
    {
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < ResultNumbers.Length; i++)
        {
            ResultNumbers[i].SetActive(false);
        }

        for (int i = 0; i < backWell.Length; i++)
        {
            backWell[i].SetActive(true);
        }
        unitati_active = true;
        sute_Active = true;
        zeci_active = true;
        foreach (GameObject c in numPad)
        {
            c.GetComponent<BoxCollider2D>().enabled = true;
        }


    }

    IEnumerator CheckForGoodValue()
    {
        yield return new WaitForSeconds(1f);

        if(goodValue >= 6)
        {
            Finish();
        }

        yield return new WaitForSeconds(2f);

        if (canClick)
        {
            Invoke("Transformer", 0);

            for (int i = 0; i < ResultNumbers.Length; i++)
            {
                ResultNumbers[i].SetActive(false);
            }

            for (int i = 0; i < backWell.Length; i++)
            {
                backWell[i].SetActive(true);
            }

            unitati_active = true;
            sute_Active = true;
            zeci_active = true;

            if(goodValue >= 6)
            {
                Finish();
            }

            foreach (GameObject c in numPad)
            {
                c.GetComponent<BoxCollider2D>().enabled = true;
            }


        }
    }

    IEnumerator FX()
    {
        yield return new WaitForSeconds(1f);

        Instantiate(StarsYelowFX, GoToPosition[goodValue-1].transform.position, Quaternion.identity);
    }

    public void Finish()
    {
        Debug.Log("END GAME , GOOD");
        boxOperation.SetActive(false);
        Pasari.SetActive(false);
        back.SetActive(false);
        canClick = false;
        die(1);
        #if UNITY_WEBGL
        SelbeRio.Scenes.SceneManager.getInstance().LoadScene("ScoreManager");
        #endif
    }

    void Transformer()
    {
        Birds_index = setBirds.getRandom();
        birds.setCurrentChildIndex(Birds_index);

        setOperator = new Randomizer(operators.children, false);
        int operators_Index = setOperator.getRandom();
        operators.setCurrentChildIndex(operators_Index);

        if(!setNumbers.randomRule.hasNumbersLeft())
        {
            setNumbers.randomRule.Reset();
        }

        int firstNumbersZeci = setNumbers.getRandom();
        FirstnumbersZeci.setCurrentChildIndex(firstNumbersZeci);

        if (!setNumbers.randomRule.hasNumbersLeft())
        {
            setNumbers.randomRule.Reset();
        }
        int firstNumbersUnitati = setNumbers.getRandom();
        FirstNumbersUnitati.setCurrentChildIndex(firstNumbersUnitati);

        //////////////////////////////////////////////////////

        if (!setNumbers.randomRule.hasNumbersLeft())
        {
            setNumbers.randomRule.Reset();
        }
        int secondNumbersZeci = setNumbers.getRandom();
        SecondNumbersZeci.setCurrentChildIndex(secondNumbersZeci);
        if (!setNumbers.randomRule.hasNumbersLeft())
        {
            setNumbers.randomRule.Reset();
        }
        int secondNumberUnitati = setNumbers.getRandom();
        SecondNumbersUnitati.setCurrentChildIndex(secondNumberUnitati);

        if(!setFirstNumber.randomRule.hasNumbersLeft())
        {
            setFirstNumber.randomRule.Reset();
        }
        int firstNumberSute = setFirstNumber.getRandom();
        this.firstNumberSute.setCurrentChildIndex(firstNumberSute);

        if (!setSecondNumber.randomRule.hasNumbersLeft())
        {
            setSecondNumber.randomRule.Reset();
        }
        int secondNumberSute = setSecondNumber.getRandom();
        this.secondNumberSute.setCurrentChildIndex(secondNumberSute);

        

        for (int i = 0; i < ResultNumbers.Length; i++)
        {
            ResultNumbers[i].SetActive(false);
        }

        int s = 100 * firstNumberSute;
        int le = 10 * firstNumbersZeci;
        int d = firstNumbersUnitati;
        FirstResult = s + le + d;

        int ss = 100 * secondNumberSute;
        int lee = 10 * secondNumbersZeci;
        int dd = secondNumberUnitati;
        SecondResult = ss + lee + dd;

       

        rezultat = operators.CurrentChildIndex==0 ? FirstResult + SecondResult : FirstResult -SecondResult;

        bool checker = false;

        while (!checker)
        {
            checker = true;
            if(!setOperator.randomRule.hasNumbersLeft())
            {
                setOperator.randomRule.Reset();
            }
            operators_Index = setOperator.getRandom();
            operators.setCurrentChildIndex(operators_Index);

            if (!setNumbers.randomRule.hasNumbersLeft())
            {
                setNumbers.randomRule.Reset();
            }
             firstNumbersZeci = setNumbers.getRandom();
            FirstnumbersZeci.setCurrentChildIndex(firstNumbersZeci);
            if (!setNumbers.randomRule.hasNumbersLeft())
            {
                setNumbers.randomRule.Reset();
            }
             firstNumbersUnitati = setNumbers.getRandom();
            FirstNumbersUnitati.setCurrentChildIndex(firstNumbersUnitati);
            //////////////////////////////////////////////////////
            if (!setNumbers.randomRule.hasNumbersLeft())
            {
                setNumbers.randomRule.Reset();
            }
             secondNumbersZeci = setNumbers.getRandom();
            SecondNumbersZeci.setCurrentChildIndex(secondNumbersZeci);

            if(!setNumbers.randomRule.hasNumbersLeft())
            {
                setNumbers.randomRule.Reset();
            }
            secondNumberUnitati = setNumbers.getRandom();
            SecondNumbersUnitati.setCurrentChildIndex(secondNumberUnitati);

            if(!setFirstNumber.randomRule.hasNumbersLeft())
            {
                setFirstNumber.randomRule.Reset();
            }
             firstNumberSute = setFirstNumber.getRandom();
            this.firstNumberSute.setCurrentChildIndex(firstNumberSute);

            if (!setSecondNumber.randomRule.hasNumbersLeft())
            {
                setSecondNumber.randomRule.Reset();
            }
             secondNumberSute = setSecondNumber.getRandom();
            this.secondNumberSute.setCurrentChildIndex(secondNumberSute);

            s = 100 * firstNumberSute;
            le = 10 * firstNumbersZeci;
            d = firstNumbersUnitati;
            FirstResult = s + le + d;

            ss = 100 * secondNumberSute;
            lee = 10 * secondNumbersZeci;
            dd = secondNumberUnitati;
            SecondResult = ss + lee + dd;

            rezultat = operators.CurrentChildIndex == 0 ? FirstResult + SecondResult : FirstResult - SecondResult;

            if(rezultat < 100 || rezultat > 999)
            {
                checker = false;
            }
            else
            {
                int firstNumberZeci = (int)FirstnumbersZeci.CurrentChildIndex;
                int firstNumberUnitati = (int)FirstNumbersUnitati.CurrentChildIndex;
                int secondNumberZeci = (int)SecondNumbersZeci.CurrentChildIndex;
                int secondNumberUnitatss = (int)SecondNumbersUnitati.CurrentChildIndex;

                if(operators.CurrentChildIndex == 0)
                {
                    if(firstNumberZeci + secondNumberZeci >= 10 || firstNumberUnitati + secondNumberUnitatss >= 10)
                    {
                        checker = false;
                    }
                }
                else
                {
                    if(firstNumberZeci < secondNumberZeci || firstNumberUnitati < secondNumberUnitatss)
                    {
                        checker = false;
                    }
                }
            }
        }
       
        string a = operators.CurrentChildIndex == 0 ? "+" : "-";

        Debug.Log(FirstResult.ToString() + a + SecondResult.ToString() + "=" + rezultat.ToString());
    }


}
