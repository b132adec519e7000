/*
 * Drives a tongue-shooting mechanic. A click aims the body at the pointer and launches the tongue
 * tip as a physics body. Releasing the button tweens the tip back home, and trigger hits on the
 * tip decide whether it bounces back, grabs a spring joint or sticks to a moving object. Update
 * redraws a two-point line from body to tip every frame. When the eat-CD object collides with
 * anything whose name contains "cameleon", input stops, the line hides and the game ends the level
 * there. The flags canClick, isMouseDown and isShrinking decide which handlers still act.
 */
using SelbeRio;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using DG.Tweening;
using UnityEngine;

public class CameleonController : MonoBehaviour
{
    public CameleonTongueGame mainScript;

    public GameObject tongueTop;
    public Rigidbody2D tongueTopRigidBody2D;
    public CircleCollider2D tongueTopCircleCollider2D;
    public SpringJoint2D tongueTopSpringJoint2D;
    public GameObject eatCD;

    public float launchForce = 100f;
    public float shrinkSpeed = 0.1f;
    public float tongueGrowSpeed = 5f;
    public float maxTongueDistance = 20f;

    public SpringJoint2D[] woodSpringJoints2D;

    private bool isMouseDown;
    private bool isShrinking;

    public LineRenderer lineRenderer;
    private SpringJoint2D attachedSpringJoint2D;

    public bool canClick = true;


    void Start()
    {
        // hook both colliders self trigger, and trigger other
        tongueTop.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += TongueTopTriggerEntered;

        //hook eat CD
        eatCD.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += CDColliderEntered;

        // Starting the tip at the body's origin makes the first drawn line zero length.
        tongueTop.transform.localPosition = Vector3.zero;
    }

    void CDColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // canClick is set false below, so a second collision cannot end the level again.
        if (canClick == false)
            return;

        if (other.name.Contains("cameleon"))
        {
            canClick = false;
            lineRenderer.enabled = false;

            mainScript.MakeSound(1);
            mainScript.EndLevel(eventTarget.transform.position);

            eventTarget.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reparenting to the body, going kinematic and zeroing velocity keeps physics from fighting
    /// the tween. tempShrinkSpeed is passed to DOLocalMove as a duration in seconds, not as a
    /// speed.
    /// </summary>
    void StartShrinking(float tempShrinkSpeed)
    {
        isMouseDown = false;
        tongueTop.transform.parent = transform;

        tongueTopRigidBody2D.isKinematic = true;
        tongueTopRigidBody2D.velocity = Vector2.zero;

        tongueTop.transform.DOLocalMove(Vector3.zero, tempShrinkSpeed).SetEase(Ease.Linear);
    }

    //when 2d tong top hits a collider2d
    void TongueTopTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (canClick == false)
            return;

        // Hits that arrive while the tip is already retracting are ignored.
        if (isShrinking == false)
        {
            isMouseDown = false;
            isShrinking = false;

            // Names are matched by substring in this order, so a name containing both "bg" and
            // "metal" takes the bg branch.
            if (other.name.Contains("bg"))
            {
                isShrinking = true;
                StartShrinking(shrinkSpeed);
            }
            else if (other.name.Contains("metal"))
            {
                // The hit object must have a Rigidbody2D. It gets one twentieth of the tip's
                // velocity as an impulse at the tip, so a velocity of (40, 0) pushes with (2, 0).
                other.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(tongueTopRigidBody2D.velocity / 20, tongueTop.transform.position, ForceMode2D.Impulse);
                isShrinking = true;
                StartShrinking(shrinkSpeed);
            }
            else if (other.name.Contains("CD") || other.name.Contains("wood"))
            {
                isMouseDown = false;

                // Only one grabbed joint stays active, so the previous one is switched off first.
                if (attachedSpringJoint2D != null)
                {
                    attachedSpringJoint2D.enabled = false;
                    attachedSpringJoint2D = null;
                }

                // The hit object must carry a SpringJoint2D. The tip becomes its child, so it
                // rides along while the joint pulls.
                attachedSpringJoint2D = other.gameObject.GetComponent<SpringJoint2D>();
                attachedSpringJoint2D.enabled = true;
                tongueTop.transform.parent = other.transform;

                tongueTopRigidBody2D.isKinematic = true;
                tongueTopRigidBody2D.velocity = Vector2.zero;

            }
            else if (other.name.Contains("circle"))
            {
                // The tip freezes as a child of the circle. Its own spring anchor starts at its
                // world position, and Update keeps moving that anchor with it.
                tongueTopRigidBody2D.isKinematic = true;
                tongueTopRigidBody2D.velocity = Vector2.zero;

                tongueTop.transform.parent = other.transform;

                tongueTopSpringJoint2D.connectedAnchor = tongueTop.transform.position;
                tongueTopSpringJoint2D.enabled = true;
            }
        }
    }

    private void Update()
    {
        if (canClick == false)
            return;

        // Both ends are drawn at z = -1, with the world x and y of body and tip.
        lineRenderer.SetPosition(0, new Vector3(transform.position.x, transform.position.y, -1));
        //Sets the line bewteen two gameobjects
        lineRenderer.SetPosition(1, new Vector3(tongueTop.transform.position.x, tongueTop.transform.position.y, -1));
        if (tongueTopSpringJoint2D.enabled)
        {
            tongueTopSpringJoint2D.connectedAnchor = tongueTop.transform.position;
        }

        // mouse up 
        if (Input.GetMouseButtonUp(0))
        {
            //if there's anything attached
            if (attachedSpringJoint2D != null)
            {
                attachedSpringJoint2D.enabled = false;
                attachedSpringJoint2D = null;
            }

            // Releasing the button frees every wood joint and the grabbed joint, then retracts.
            // The return skips aiming for this frame.
            foreach (SpringJoint2D springjoint in woodSpringJoints2D)
            {
                if (springjoint.enabled)
                {
                    springjoint.enabled = false;
                }
            }
            //if the joint is attached (enabled),
            if (tongueTopSpringJoint2D.enabled)
            {
                tongueTopSpringJoint2D.enabled = false;
                tongueTopSpringJoint2D.connectedAnchor = Vector3.zero;
            }

            StartShrinking(shrinkSpeed);

            return;
        }

        // mouse down + no previous down
        if (!isMouseDown && Input.GetMouseButtonDown(0))
        {
            // isMouseDown blocks a second launch until a trigger hit or a release clears it.
            isMouseDown = true;
            isShrinking = false;

            if (attachedSpringJoint2D != null)
            {
                attachedSpringJoint2D.enabled = false;
                attachedSpringJoint2D = null;
            }

            // Killing a running retract tween stops it from dragging the tip back after the new
            // launch.
            tongueTop.transform.DOKill(false);

            // The pointer is converted to world space and flattened to z = 0 for 2D aiming.
            Vector3 direction = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            direction.z = 0;

            // aim
            transform.LookAt2D(direction);
            tongueTopRigidBody2D.isKinematic = false;

            mainScript.MakeSound(2);

            Geom.launchObj(tongueTop, tongueTop.transform.position, direction, launchForce);
        }
        else
        {
            // When not launching, the body keeps turning to face the tip.
            transform.LookAt2D(tongueTop.transform.position);
        }
    }
}
