/*
 * Runs a bat-swing quiz. putQ shows a ball variant and a question text chosen by cercType, and the
 * player turns the bat. ReleaseBaseball saves the bat angle and animates the swing into MoveBall,
 * which maps that angle to one of three landing x values. A landing at goodDistance rolls the ball
 * to the cameleon, and GoodEffectDone then advances cercType, calling die(1) after the last
 * question. A miss costs a life and calls die(0) at zero lives; otherwise Reset restores bat, ball
 * and highlights after two seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

using SelbeRio.Observable;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Sound;

public class GolfInTheNight : MainGameScript
{
    /// <summary>
    /// Landing x for a correct angle; wrong angles land at goodDistance - 115 (short, 100 with the
    /// default) or at goodDistance + 35 (long, 250).
    /// </summary>
    public float goodDistance = 215f;

    public SelbeRio.GameUtil.LifeHUD lifeHUD;

    public AudioClip goodFX, badFX, hitFX;
    public GameObject baseballBat;
    public BaseballController baseballBatController;
    
    public bool canRotate = true; // after Release (ball is flying), can bat be rotated?
    public GameObject highlight1, highlight2;

    public ObjectSequence ball;
    public ObjectSequence askText; // includes all possibilities of asking (sometimes conditional text)
    public ObjectSequence cameleon; // "end target"
    public Transform cameleonHeadPosition; // end target position

    public bool canClick;
	/// <summary>
	/// Set while the bat overlaps a collider whose name contains mask_left; it guards the widen and
	/// restore of the highlights so that repeated enter or exit events apply only once.
	/// </summary>
	public bool isOver90Degrees;

    private Vector3 highlight1InitialScale;

    private Randomizer rndBall;
    /// <summary>
    /// Index of the current question: it picks the askText child, selects the MoveBall case, and
    /// rises in GoodEffectDone until it reaches askText.children.Length.
    /// </summary>
    private int cercType; // what instance of "is" -> what direction
    /// <summary>
    /// Local z angle in degrees, in the 0 to 360 range that eulerAngles reports, saved at release
    /// before the swing animation changes it.
    /// </summary>
    private float baseballBatZCoordBeforeRelease; // bat rotation when released ball

    // for cleanup during replay
    private Vector3 ballInitialPosition;
    private Quaternion batInitialRotation;
    private Vector3 highlight1InitialPosition;
	private Quaternion highlight1InitialRotation;
    private Vector3 highlight2InitialPosition;
	private Quaternion highlight2InitialRotation;

    // sfx
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip hitFXClip;

    void Start()
    {
        SoundManager.reset();

        // sfx
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        hitFXClip = sManager.addSound(hitFX, "SFX");
        
        ColliderEventSystem baseballColliderEventSystem = baseballBat.GetOrAddComponent<ColliderEventSystem>();
        baseballColliderEventSystem.TriggerEntered += new ColliderEventSystem.ColliderDelegate(this.BaseballTriggerEntered);
        baseballColliderEventSystem.TriggerExited += new ColliderEventSystem.ColliderDelegate(this.BaseballTriggerExited);


        highlight1InitialScale = highlight1.transform.localScale;

        ballInitialPosition = ball.transform.position;

        batInitialRotation = baseballBat.transform.rotation;

        // Local values are kept because ReleaseBaseball unparents the highlights and Reset parents
        // them back to the bat before writing these values again.
        highlight1InitialPosition = highlight1.transform.localPosition;
		highlight1InitialRotation = highlight1.transform.localRotation;
 
        highlight2InitialPosition = highlight2.transform.localPosition;
		highlight2InitialRotation = highlight2.transform.localRotation;

        rndBall = new Randomizer(ball.children, false);

        putQ();
    }

    private void BaseballTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!canRotate) {
            return;
        }

        // The widened scale adds 2 to the saved x scale, not to the current one, so it cannot grow
        // by more than one step.
        if (other.name.Contains("mask_left") && !isOver90Degrees) {
            isOver90Degrees = true;
            highlight1.transform.localScale = new Vector3(highlight1InitialScale.x+2, highlight1InitialScale.y, highlight1InitialScale.z);
            highlight2.SetActive(true);
        }
    }

    private void BaseballTriggerExited(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!canRotate) {
            return;
        }

        if (other.name.Contains("mask_left") && isOver90Degrees) {
            isOver90Degrees = false;
            highlight1.transform.localScale = highlight1InitialScale;
            highlight2.SetActive(false);
        }
    }

    private void putQ()
    {
        ball.setCurrentChildIndex(rndBall.getRandom(false));

        askText.setCurrentChildIndex(cercType);

        var col = askText.CurrentChild.GetComponent<ObjectSequence>();
        // Integer Random.Range excludes the max, so any child index from 0 to Length - 1 can be
        // chosen; MoveBall later reads this index to choose its angle ranges.
        col.setCurrentChildIndex(UnityEngine.Random.Range(0, col.children.Length));

        // 1: the "will" case, Y-axis distance is always good since meteorites are falling
        if (cercType == 2 && col.CurrentChildIndex == 1) {
            col.setCurrentChildIndex(2);
        }

        // not all text have a 3rd child (only y-axis do)
        var col2 = col.CurrentChild.GetComponent<ObjectSequence>();
        if (col2 != null) {
            col2.setCurrentChildIndex(UnityEngine.Random.Range(0, col2.children.Length));
        }

        canClick = true;
    }

    public void ReleaseBaseball()
    {
        // MoveBall judges the shot by this saved angle, not by where the swing animation leaves
        // the bat.
        baseballBatZCoordBeforeRelease = baseballBat.transform.localRotation.eulerAngles.z;

        // unparent (prevent moving highlight 1 and 2 with bat during bat animation back to idle)
        highlight1.transform.parent = null;
        highlight2.transform.parent = null;

        float rotationTime = 0.15f;
        // Example: a bat at 300 degrees turns to 90.1 in 0.3 s, then to 270, and MoveBall runs at
        // 0.6 s. A bat at 120 goes to -89 in 0.15 s and then to 90.1 in 0.3 s, so the last turn
        // starts at 0.45 s and MoveBall runs at 0.75 s.
        if (baseballBat.transform.rotation.eulerAngles.z <= 90f || baseballBat.transform.rotation.eulerAngles.z >= 270f) {
            rotationTime += 0.15f;
            baseballBat.transform.DORotate(new Vector3(0, 0, 90.1f), rotationTime).SetEase(Ease.Linear); // bat as "idle" rotation - continue extra 15 degrees if necessary
        } else {
            baseballBat.transform.DORotate(new Vector3(0, 0, -89), rotationTime).SetEase(Ease.Linear).SetEase(Ease.Linear);
            baseballBat.transform.DORotate(new Vector3(0, 0, 90.1f), rotationTime + 0.15f).SetDelay(rotationTime).SetEase(Ease.Linear);
            rotationTime += 0.3f;
        }

        // The delay equals the time the earlier tweens take, so this final turn starts when they
        // end; its OnComplete is the only place MoveBall is called.
        baseballBat.transform.DORotate(new Vector3(0, 0, 270), 0.3f).SetDelay(rotationTime).SetEase(Ease.Linear).OnComplete(this.MoveBall);
    }

    private void MoveBall()
    {
        float distance = 0;

        // start moving ball
        switch (cercType)
        {
            // && binds tighter than ||, so each mixed test reads as one range or the other.
            // Example for case 0: 268 gives goodDistance, 45 or 300 give the short value, and 200
            // gives the long value.
            case 0:
                if (baseballBatZCoordBeforeRelease >= 265 && baseballBatZCoordBeforeRelease <= 275) // good distance
                {
                    distance = goodDistance;
                }
                else if (baseballBatZCoordBeforeRelease < 90 && baseballBatZCoordBeforeRelease > 0 || baseballBatZCoordBeforeRelease < 360 && baseballBatZCoordBeforeRelease > 270) // "short shot" on X-axis
                {
                    distance = goodDistance - 115;
                }
                else // value behind the end point
                {
                    distance = goodDistance + 35; // hit the cameleon
                }
                break;
            // In cases 1 and 2 the branch follows the variant index that putQ picked inside the
            // current askText child.
            case 1:
                // "is"
                if (this.askText.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 0) { // "is_negative" -> 322
                    if (baseballBatZCoordBeforeRelease >= 312 && baseballBatZCoordBeforeRelease <= 322) // good distance
                    {
                        distance = goodDistance;
                    } else if (baseballBatZCoordBeforeRelease < 90 && baseballBatZCoordBeforeRelease > 0 || baseballBatZCoordBeforeRelease > 322) // "short shot" on X-axis
                    {
                        distance = goodDistance - 115;
                    }
                    else // value behind the end point
                    {
                        distance = goodDistance + 35; // hit the cameleon
                    }
                } else { // "is_normal" -> 228
                    if (baseballBatZCoordBeforeRelease >= 218 && baseballBatZCoordBeforeRelease <= 228) // good distance
                    {
                        distance = goodDistance;
                    } else if (baseballBatZCoordBeforeRelease < 90 && baseballBatZCoordBeforeRelease > 0 || baseballBatZCoordBeforeRelease > 228) // "short shot" on X-axis
                    {
                        distance = goodDistance - 115;
                    }
                    else // value behind the end point
                    {
                        distance = goodDistance + 35; // hit the cameleon
                    }
                }
                break;
            case 2:
                if (this.askText.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 0) { // "will_normal_normal" -> >=357/<=3
                    if ((baseballBatZCoordBeforeRelease >= 0 && baseballBatZCoordBeforeRelease <= 005) || (baseballBatZCoordBeforeRelease >= 355 && baseballBatZCoordBeforeRelease <= 360)) // good distance
                    {
                        distance = goodDistance;
                    } else if (baseballBatZCoordBeforeRelease > 005 && baseballBatZCoordBeforeRelease < 90) // "short shot" on X-axis
                    {
                        distance = goodDistance - 115;
                    }
                    else // value behind the end point
                    {
                        distance = goodDistance + 35; // hit the cameleon
                    }
                } else if (this.askText.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 1) { // "will_normal_negative" -> >=266/<=276
                    if (baseballBatZCoordBeforeRelease >= 264 && baseballBatZCoordBeforeRelease <= 274) // good distance
                    {
                        distance = goodDistance;
                    } else if (((baseballBatZCoordBeforeRelease > 0 && baseballBatZCoordBeforeRelease <= 90) || (baseballBatZCoordBeforeRelease > 270 && baseballBatZCoordBeforeRelease <= 360))) // "short shot" on X-axis
                    {
                        distance = goodDistance - 115;
                    }
                    else // value behind the end point
                    {
                        distance = goodDistance + 35; // hit the cameleon
                    }
                } else { // "will_normal_normal" -> >=177/<=179
                    if (baseballBatZCoordBeforeRelease >= 175 && baseballBatZCoordBeforeRelease <= 180) // good distance
                    {
                        distance = goodDistance;
                    } else if (baseballBatZCoordBeforeRelease > 0 && baseballBatZCoordBeforeRelease <= 90 || (baseballBatZCoordBeforeRelease > 180 && baseballBatZCoordBeforeRelease <= 360)) // "short shot" on X-axis
                    {
                        distance = goodDistance - 115;
                    }
                    else // value behind the end point
                    {
                        distance = goodDistance + 35; // hit the cameleon
                    }
                }
                break;
        }

        // Clearing canClick before the five-second flight marks the shot as in progress until
        // Reset sets it again.
        canClick = false;

        sManager.Play(hitFXClip);

        // DOJump ends at x = distance on the ball's current y, in one arc of height 10 over 5 s;
        // the lambda captures distance so that AnalizeBallPosition judges the value chosen above.
        ball.transform.DOJump(new Vector3(distance, ball.transform.position.y, 0), 10, 1, 5).SetEase(Ease.Linear).OnComplete(() => { AnalizeBallPosition(distance); } );
    }

    private void AnalizeBallPosition(float distance)
    {
    
        // Exact float equality holds here because a correct shot copies goodDistance itself into
        // distance.
        if (distance == goodDistance)
        {
            // The spin loops forever in incremental steps until EndLevel stops it with DOKill.
            ball.transform.DORotate(new Vector3(0, 0, -360f), 0.2f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental); // roll ball
            ball.transform.DOMoveX(cameleonHeadPosition.position.x, 0.5f).SetEase(Ease.Linear).OnComplete(EndLevel); // roll ball to cameleon + execute ontween

        }
        else
        {
            Debug.Log("BAD DISTANCE");
            sManager.Play(badFXClip);
            // At zero lives the method returns before the Invoke below, so no Reset follows the
            // end of the game.
            if (lifeHUD.decreaseLifes() == 0) // if out of lives
            {
                canClick = false;
            
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }

            // Short shots (100 with the defaults) drop to y -6.2; long shots stay where the jump
            // ended.
            if (distance < goodDistance) { // if ball landed "outside" the range, let it fall into water below
                ball.transform.DOMoveY(-6.2f, 0.1f).SetEase(Ease.Linear);
            }
            
            // Invoke finds the method by its name, so renaming Reset means changing this string
            // too.
            Invoke("Reset", 2f);
        }
    }

    private void EndLevel()
    {
        // Stops the endless spin and any other tween on the ball before the result is shown.
        ball.transform.DOKill();
        // The cameleon shows the child whose index matches the ball variant that reached it.
        cameleon.setCurrentChildIndex((int)ball.CurrentChildIndex);
        
        Debug.Log("GOOD DISTANCE");
        sManager.Play(goodFXClip);
        ball.CurrentChild.transform.GetChild(0).gameObject.SetActive(true);

        Invoke("GoodEffectDone", 2f);
    }

    private void GoodEffectDone()
    {
        // Example: with three askText groups, cercType goes 0, 1, 2, and a success on 2 makes it
        // 3, which ends the game with die(1).
        this.cercType = this.cercType + 1;
        if (this.cercType >= this.askText.children.Length)
        {
            // the level is done
            Debug.Log("END GAME GOOD");

            die(1);
            return;
        }

        // Reset restores bat, ball and highlights and reopens clicks; putQ then picks the ball and
        // text for the new cercType.
        Reset();

        putQ();
        
    }

    private void Reset() {
        // back to normal
        highlight1.transform.parent = baseballBat.transform;
        highlight2.transform.parent = baseballBat.transform;

        highlight1.transform.localPosition = highlight1InitialPosition;
		highlight1.transform.localRotation = highlight1InitialRotation;
 
        highlight2.transform.localPosition = highlight2InitialPosition;
		highlight2.transform.localRotation = highlight2InitialRotation;
        if (highlight2.activeSelf) {
            highlight2.SetActive(false);
        }
 
        highlight1.transform.localScale = highlight1InitialScale;
        
        baseballBat.transform.rotation = batInitialRotation;

        ball.transform.position = ballInitialPosition;

        cameleon.setCurrentChildIndex(cameleon.children.Length-1); // only the last one has no idle animation so it's a successful end result without having to turn off

        // start listening to ball collisions
        isOver90Degrees = false;
        canRotate = true;
        canClick = true;
    }
} 
