/*
 * Each robot gets a random figure at start, and the Tun asks for one figure drawn from those
 * robots' figures. Clicking the robot whose figure matches sends the figure flying to it, drops
 * that robot and asks for a new figure. RobotSequence, formeGeometricPosition, robotColliders and
 * Robots are parallel arrays indexed by robot. canClick blocks input while a shot plays. A wrong
 * robot costs one life per round, and the game ends through die(0) when lives run out or die(1)
 * after four hits.
 */
using UnityEngine;
using SelbeRio.Events;
using SelbeRio.Visual;
using DG.Tweening;
using System.Collections;
using SelbeRio.Sound;
using System.Collections.Generic;
using SelbeRio.GameUtil; 
using SelbeRio.Interface;

public class RobotGeom : MainGameScript {
	public AudioClip goodFX;
	public AudioClip badFX;

    public LifeHUD lifes;

    public ObjectSequence[] RobotSequence;
    public ObjectSequence[] formeGeometricPosition;
    public GameObject InstancePosition;
    public ObjectSequence tunFiguresSequence;
    private  int  figureIndex;
    public GameObject Tun;
    public GameObject TonBzzFX;
    public GameObject[] robotColliders;
    public GameObject[] Robots;


    private int targetIndex;
    private int tunNumberIndex;
    private int robotSeqIndex;

    private int EndGameIndex = 0;
    private Randomizer figuriRnd = new Randomizer(0,4,false); 

    private bool canClick = true;

    Randomizer rnd;
    private int IndexRandom;
    List<int> arrayNumbers = new List<int>();
    bool Activ = true;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private List<GameObject> badClicks;
    void Start()
    {
        SoundManager.reset();
        goodFXClip = SoundManager.getInstance().addSound(goodFX, "SFX");
        badFXClip = SoundManager.getInstance().addSound(badFX, "SFX");

        foreach (GameObject g in robotColliders)
        {
            g.GetOrAddComponent<SelbeRio.Events.MouseEventSystem>().MouseEvent += this.SetGeometricFigure;
        }
        for(int iSeq = 0; iSeq < RobotSequence.Length; iSeq++)
        {
//this to count how much childs left
            if (!figuriRnd.randomRule.hasNumbersLeft()  )
            {
                figuriRnd.randomRule.Reset();
            }
            // The chosen figure is set on this robot's sequence and recorded in arrayNumbers, the
            // pool the Tun's requests are later drawn from.
            figureIndex  = figuriRnd.getRandom(false);
       
            RobotSequence[ iSeq ].setCurrentChildIndex(figureIndex);
            arrayNumbers.Add(figureIndex);
        }

        for (int iSeq = 0; iSeq < formeGeometricPosition.Length; iSeq++)
        {
            // Each shape slot shows the same figure as the robot with the same index, so the shot
            // in WaitAndShot lands on a matching shape.
            formeGeometricPosition[iSeq].setCurrentChildIndex(RobotSequence[iSeq].CurrentChildIndex );

        }

        GetFigure();
    }

    public void GetFigure() // asta trebuie apelata dupa ce apasa pe robot
    {
        // Cleared every round, so each wrong robot costs at most one life per figure asked.
        badClicks = new List<GameObject>();
        rnd = new Randomizer(arrayNumbers, false);

        if (!rnd.randomRule.hasNumbersLeft())
        {
            rnd.randomRule.Reset();
        }
        // The value drawn from rnd is used as a position in arrayNumbers, so the figure asked is
        // one still listed there.
        IndexRandom = arrayNumbers[rnd.getRandom(false)];
        tunFiguresSequence.setCurrentChildIndex(IndexRandom);
        tunNumberIndex = (int)tunFiguresSequence.CurrentChildIndex;

    }

    void SetGeometricFigure(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.LEFT_PRESSED && canClick)

        {
            // Position of the clicked collider, used as the robot index into every parallel array.
            targetIndex = System.Array.IndexOf(robotColliders, target);
            robotSeqIndex = (int)RobotSequence[targetIndex].CurrentChildIndex;
            if (tunNumberIndex == robotSeqIndex)
            {
                Debug.Log("Good Click");
                Vector2 toRobot = Robots[targetIndex].transform.position - Tun.transform.position;
                // Atan2 gives the direction to the robot measured from the x axis, and the 90 is
                // subtracted so the Tun's up axis points there; a robot straight to the right
                // gives 0 - 90 = -90.
                Tun.transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(toRobot.y, toRobot.x) * Mathf.Rad2Deg - 90);
                StartCoroutine(WaitAndShot());
                canClick = false;

                EndGameIndex++;
                // The fourth good click ends the game: WaitAndShot already saw a count of 3 and
                // cleared Activ, and the count is now 4.
                if (EndGameIndex > 3)
                {
                    IndexRandom = 1;
                    Debug.Log("END GAME, GOOD");
                    die(1);
                }
                else
                {
                    goodFXClip.Play();
                }
            }
            else
            {
                if (!badClicks.Contains(target))
                {
                    badClicks.Add(target);

                    // When decreaseLifes returns 0, input stays locked, die(0) is called, and the
                    // return skips the bad-click sound.
                    if (lifes.decreaseLifes() == 0)
                    {
                        // that means is 0 so sorry to say..
                        canClick = false;
                        die(0);
                        return;
                    }
                    badFXClip.Play();
                    Debug.Log("Bad Click");
                }
            }
        }
           
    }
    IEnumerator WaitAndShot()
    {
        if (EndGameIndex >= 3) // the click that started this is counted after it
        {
            Activ = false;
        } 
   
        
       
        // The requested figure starts at the launch point, moves over 0.5 s to this robot's shape
        // slot and fades out over 1 s.
        tunFiguresSequence.CurrentChild.transform.position = InstancePosition.transform.position;
       
        tunFiguresSequence.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";

        tunFiguresSequence.CurrentChild.transform.DOMove(formeGeometricPosition[targetIndex].transform.position, 0.5f).SetEase(Ease.Linear);
        tunFiguresSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.Linear);



        yield return new WaitForSeconds(0.1f); // este atat aici. ca sa schimbe layerele in kt sa apara cu o piruleca

        tunFiguresSequence.CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground3";
        // The robot's own shape slot fades in over 2 s while the flying figure fades out.
        formeGeometricPosition[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 2).SetEase(Ease.Linear);


        yield return new WaitForSeconds(1.5f);
        if (tunNumberIndex == robotSeqIndex)
        {
            // List.Remove drops only the first matching value, so a figure held by two robots can
            // still be asked for the other one.
            arrayNumbers.Remove(IndexRandom);
            Instantiate(TonBzzFX, Robots[targetIndex].transform.position, Quaternion.identity);
            tunFiguresSequence.CurrentChild.GetComponent<SpriteRenderer>().enabled = false;

            yield return new WaitForSeconds(2f);



            // Gravity on the robot's Rigidbody2D makes it fall.
            Robots[targetIndex].GetComponent<Rigidbody2D>().gravityScale = 1;
            if (targetIndex == 2 || targetIndex == 3) {
                //left
                Robots[targetIndex].transform.rotation = Quaternion.Euler(-9.949326f, 1.134532f, 9.035001f);
            } else {
                Robots[targetIndex].transform.rotation = Quaternion.Euler(-9.949326f, -180, 9.035001f);
            }
            Tun.transform.rotation = Quaternion.Euler(0, -4.5363f, 0);
            if (Activ == true)
            {
                Invoke("GetFigure", 0f);
            }

           
            // Input is reopened only here, after the robot has fallen. On the final hit no new
            // figure is asked because Activ was cleared.
            canClick = true;
        }
    }

}
