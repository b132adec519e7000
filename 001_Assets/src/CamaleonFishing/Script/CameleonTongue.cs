/*
 * Lets the player draw a line with the mouse, starting only while the pointer is over the stick
 * controller's object, and reacts to what the line touches. The line carries an EdgeCollider2D
 * trigger. Each water object it enters reacts once: it either spawns a good effect with sound code
 * 2, or raises code 0 and erases the line. Once triggers on both the stick and the fish have
 * fired, it raises code 1, spawns a smiley, stops drawing and reports the level done with 1. Both
 * hit flags are cleared whenever the line is replaced or erased.
 */
using System.Collections.Generic;
using SelbeRio.Visual;
using SelbeRio.Events;
using UnityEngine.Events;
using UnityEngine;

public class CameleonTongue : MonoBehaviour
{
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner smileyEffectPrefab;

    public StickController stickController;
    public GameObject stick;
    public ObjectSequence fish;
    public GameObject[] waterObjects;
    //bool for started both good colliders and fish+stick colliders
    bool stickEntered;
    bool fishEntered;

    //true if for touching (this is for line drawing)
    bool justCreated = true;
    //is drawing true if is pressing mouse button
    bool cannotDraw;
    bool drawing;
    int lineCount;
    //line colors for line
    public Color lineColor;

    bool doneLine;
    LineRenderer line;
    EdgeCollider2D edCol;
    public List<Vector2> colliderPoints = new List<Vector2>();
    public List<Vector3> pointsList;

    Vector3 mousePos;
    public bool canClick;

    /// <summary>
    /// Raised with 1 when the stick and fish have both been hit; the level manager then moves to
    /// the next level after its delay.
    /// </summary>
    public event UnityAction<int> CameleonTongueLevelDone;
    /// <summary>
    /// Codes: 1 means the level is finished, 0 a bad water object, 2 a good one. The level manager
    /// plays its good, bad or pick-up clip and takes a life on 0.
    /// </summary>
    public event UnityAction<int> DoSound;
    
    
  

	void Start () {
        // GetOrAddComponent gives each object a ColliderEventSystem whose TriggerEntered events
        // feed the handlers below.
        stick.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += StickTriggerEntered;
        fish.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += FishTriggerEntered;
        
        foreach (GameObject o in waterObjects)
        {
            // Null entries in waterObjects are skipped here and again in OnDestroy.
            if (o != null)
            {
                o.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WaterObjectTriggerEntered;
            }
        }
        putQ();
	}
    void putQ()
    {

    }
    void WaterObjectTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts are ignored if no line has been drawn yet or a bad hit has erased it.
        if (line == null)
        {
            return;
        }
        //if collider is line
        if (other.name.Contains("lineHolder"))
        {
            // Only the drawn line matches, because Update names its holder lineHolder plus a
            // counter. Unsubscribing here and destroying the object below makes each water object
            // react only once.
            eventTarget.gameObject.GetComponent<ColliderEventSystem>().TriggerEntered -= WaterObjectTriggerEntered;
            //if collider is good color collider
            if (eventTarget.name.Contains("good"))
            {
                //good plom
                if (DoSound != null)
                {
                    DoSound(2);
                }
                Instantiate(goodEffectPrefab, eventTarget.transform.position, Quaternion.identity);
            }
            //if collider is bad colore collider
            else
            {
                
                if (DoSound != null)
                {
                    DoSound(0);
                }
                // A bad hit erases the whole line and clears both hit flags, so the player must
                // start again from the stick.
                DestroyLine(); 
            }
            Destroy(eventTarget.gameObject);
        }
    }

    /// <summary>
    /// Whichever of the fish or stick triggers fires second raises the sound, the smiley and level
    /// done.
    /// </summary>
    void FishTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        fishEntered = true;
        //if fish collide with stick
        if (stickEntered)
        {
            if (DoSound != null)
            {
                DoSound(1);
            }
            Debug.Log("Sun reached flower");
            // The two-argument Vector3 places the smiley one unit above the fish, at z 0.
            Instantiate(smileyEffectPrefab, new Vector3( fish.transform.position.x, fish.transform.position.y + 1) , Quaternion.identity);
            // Blocks Update from here on, so no further lines can be drawn on this level instance.
            cannotDraw = true;
            if (CameleonTongueLevelDone != null)
            {
                CameleonTongueLevelDone(1);
            }
        }
    }

    void StickTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        stickEntered = true;
        if (fishEntered)
        {
            Debug.Log("Sun reached flower");
            if (DoSound != null)
            {
                DoSound(1);
            }
            Instantiate(smileyEffectPrefab, new Vector3(fish.transform.position.x, fish.transform.position.y + 1), Quaternion.identity);
            cannotDraw = true;
            if (CameleonTongueLevelDone != null)
            {
                CameleonTongueLevelDone(1);
            }
        }
    }

    void Update () {
        if(cannotDraw)
        {
            return;
        }
        if (doneLine)
        {
            return;
        }
        // Either mouse button draws. After a release, a new press starts a new line.
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            if (justCreated)
            {
                // A new line can start only while the pointer is over the stick controller's
                // collider; until then the press does nothing.
                if (!stickController.mouseIsOnSun)
                {
                    return;
                }
                //justCreated is false
                justCreated = false;
                GameObject go = new GameObject();
                //position of line create
                go.name = "lineHolder" + lineCount;
                lineCount++;
                go.transform.parent = gameObject.transform;
                go.transform.position = Vector3.zero;
                // A kinematic Rigidbody2D lets the holder's edge collider report trigger contacts
                // without physics moving it.
                go.AddComponent<Rigidbody2D>().isKinematic = true;
                // Starting a new line removes the old line, its runtime material and both hit
                // flags, so contacts from the old line no longer count.
                if (line != null)
                {
                    Destroy(line.material);
                    Destroy(line.gameObject);
                    stickEntered = false;
                    fishEntered = false;
                }
                line = go.AddComponent<LineRenderer>();
                //line renderer
                line.material = new Material(Shader.Find("Sprites/Default"));
                line.sortingLayerName = "Foreground1";
                line.sortingOrder = 1;
                line.positionCount = 0;
                line.startWidth = .2f;
                line.endWidth = .2f;
                line.startColor = lineColor;
                line.endColor = lineColor;
                line.useWorldSpace = true;
                pointsList = new List<Vector3>();
                colliderPoints = new List<Vector2>();
                edCol = null;
            }
            //mouse position on line renderer //
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;

            // A point closer than 0.3 world units to the last one is dropped. For example, a move
            // from (0,0) to (0.2,0.1) is about 0.22 away and adds nothing, while (0.3,0) is added.
            if (pointsList.Count >= 1 && Vector3.Distance(pointsList[pointsList.Count - 1], mousePos) < 0.3f) return;
            if (!pointsList.Contains(mousePos))
            {
                //drawing bool is true if is drawind line
                drawing = true;

                pointsList.Add(mousePos);
                colliderPoints.Add(new Vector2(mousePos.x, mousePos.y));
                // The edge collider is created once the line has three points. After that it gets
                // the full point array every time a point is added.
                if (colliderPoints.Count > 2)
                {
                    if (line == null)
                    {
                        return;
                    }
                    if (edCol == null)
                    {
                        edCol = line.gameObject.AddComponent<EdgeCollider2D>();
                    }
                    edCol.points = colliderPoints.ToArray();
                    edCol.isTrigger = true;
                }
                //Generate a new part of the line//
                line.positionCount = pointsList.Count;

                line.SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);
            }
        }
        else if (drawing)
        {
            // After a release, the next press goes back through the start-of-line branch.
            justCreated = true;
        }
    }
    //if is coliding with a bad water object
    void DestroyLine()
    {        
        // Needs a live line; the only caller returns early when line is null.
        Destroy(line.material);
        Destroy(line.gameObject);
        line = null;
        stickEntered = false;
        fishEntered = false;
    }
    void OnDestroy()
    {
        if (line != null)
        {
            // A material made with new Material is not freed along with its object. The line
            // holder, as a child, is destroyed with this object.
            Destroy(line.material);
        }
        foreach (GameObject o in waterObjects)
        {
            if (o != null)
            {
                // Unsubscribes only from water objects that still exist; those hit by the line
                // were destroyed earlier.
                o.GetComponent<ColliderEventSystem>().TriggerEntered -= WaterObjectTriggerEntered;
            }
        }
    }
}
