/*
 * Runs one robot-and-magnet level. The player picks one of two colour buttons, or presses Up/Down
 * (or W/S), and the robot's Rigidbody2D is stopped, turned and pushed. A repeating timer switches
 * the magnet between children 0 and 1. Picking the colour that differs from the magnet pushes the
 * robot right, and matching it pushes left. Touching anything named bad_robot ends play: input is
 * blocked, an effect is spawned, and LevelDone is raised once that effect finishes.
 */
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.Events;
using UnityEngine.Events;

public class RobotMagnet : MonoBehaviour
{
	public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner splashEffectPrefab;

    // Events

    public event UnityAction LevelDone;
    /// <summary>
    /// Carries a sound code to the listener: 1 when the robot reaches bad_robot, 2 for each move or
    /// button press.
    /// </summary>
    public event UnityAction<int> DoSound;

    // Robot

    public GameObject robot;
    public GameObject robotRocket;
    public Rigidbody2D robotRigidBody2D;

    // Buttons

    public GameObject[] buttons;

    // Level Elements

    public GameObject[] buildings;
    public GameObject badRobot;
    public ObjectSequence magnet;

    public float magnetColorChangeTimer = 5f; // Segundos pasará para que el color del bot cambie
    public float robotAttractForce = 50f; // Fuerza con la que se empuja al bot 

    /// <summary>
    /// Stays -1 until a button is pressed, and -1 differs from the 0 and 1 the magnet switches
    /// between, so AttractRobot pushes right before any choice.
    /// </summary>
    private int colorClickedIndex = -1; // Saber cuál botón fue presionado
    /// <summary>
    /// Gates both buttons and keys; putQ sets it true at the end of Start, and it becomes false
    /// once bad_robot is hit.
    /// </summary>
    public bool canClick;

    private KeyboardEventSystem keyboard;

    [ReadOnly]
    public bool moveUp;

    [ReadOnly]
    public bool moveDown;


    // Use this for initialization
    void Start()
    {
        foreach (var item in buttons)
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(ButtonClicked);

        robot.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += RobotColliderEntered;

        // Up/Down are registered and W/S are mapped onto them, so the handler only tests the arrow
        // codes.
        keyboard = KeyboardEventSystem.getInstance();
        keyboard.addKey(KeyCode.UpArrow);
        keyboard.addKey(KeyCode.DownArrow);

        keyboard.addMap(KeyCode.W, KeyCode.UpArrow);
        keyboard.addMap(KeyCode.S, KeyCode.DownArrow);
        keyboard.KeyBoardEvent += new KeyboardEventSystem.KeyboardDelegate(keyboard_KeyBoardEvent);

        // Repetición para cambio de color

        InvokeRepeating("ChangeMagnetColor", magnetColorChangeTimer, magnetColorChangeTimer);
        putQ();
    }

    void keyboard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        if (!canClick)
            return;

        // Only presses (DOWN) move the robot; other event types are ignored.
        if (keyboardEventType == KeyboardEventType.DOWN)
        {
            if (keyCode == KeyCode.UpArrow)
                GoUp();

            if (keyCode == KeyCode.DownArrow)
                GoDown();
        }
    }
 
    void GoUp()
	{
        Debug.Log("up");
        if (DoSound != null)
            DoSound(2);
        // Velocity is zeroed before each push so the new force does not add to the previous
        // motion; every push in this class does the same.
        robotRigidBody2D.velocity = Vector2.zero;

        // Rotación

        robot.transform.eulerAngles = new Vector3(0, 0, 90);

        //Fuerza:

        robotRigidBody2D.AddForce(Vector2.up * robotAttractForce, ForceMode2D.Force);
        
        if (!robotRocket.activeSelf)
            robotRocket.SetActive(true);
    }

     void GoDown()
	{
        Debug.Log("down");
        if (DoSound != null)
            DoSound(2);
        robotRigidBody2D.velocity = Vector2.zero;

        // Rotación

        robot.transform.eulerAngles = new Vector3(0, 0, 270);


		// Fuerza:

		robotRigidBody2D.AddForce (Vector2.down * robotAttractForce, ForceMode2D.Force);
        
        if (!robotRocket.activeSelf)
            robotRocket.SetActive (true);
	}

    /// <summary>
    /// Re-pushes the robot right only when the chosen button index differs from the magnet's
    /// current child, and otherwise leaves it stopped; e.g. button 1 with magnet 0 gives a push
    /// right.
    /// </summary>
    void AttractRobot()
    {
        if (colorClickedIndex != (int) magnet.CurrentChildIndex)
        {
            robotRigidBody2D.velocity = Vector2.zero;

            // Rotación

            robot.transform.rotation = Quaternion.identity;

            // Fuerza:

            robotRigidBody2D.AddForce(Vector2.right * robotAttractForce, ForceMode2D.Force);

            if (!robotRocket.activeSelf)
                robotRocket.SetActive(true);
        }
    }

    void RobotColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts with objects whose names contain btn are ignored, so they neither stop the
        // robot nor end the level.
        if (other.name.Contains("btn"))
            return;

        if (other.name.Contains("bad_robot"))
        {
            canClick = false;
            // Stops the repeating ChangeMagnetColor call, so the magnet no longer switches.
            CancelInvoke();

            if (robotRocket.activeSelf)
                robotRocket.SetActive(false);

            // Sound

            if (DoSound != null)
                DoSound(1);

            var explosion = Instantiate(goodEffectPrefab, robot.transform.position, Quaternion.identity);

            // LevelDone is raised only when the spawned effect reports it is done, not at the
            // moment of contact.
            explosion.ParticleSystemDone += GoodEffectDone;
        }
        else
        {
            // Any other contact stops the robot and hides the rocket, then AttractRobot decides
            // whether to push it right again.
            robotRigidBody2D.velocity = Vector2.zero;

            if (robotRocket.activeSelf)
                robotRocket.SetActive(false);

            AttractRobot();
        }

       
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        if (LevelDone != null)
            LevelDone();
    }

    void ChangeMagnetColor()
    {
        // An index of 0 becomes 1 and any other index becomes 0, so the magnet alternates every
        // magnetColorChangeTimer seconds (5 by default).
        magnet.setCurrentChildIndex((int)magnet.CurrentChildIndex == 0 ? 1 : 0);
    }

    void ButtonClicked(GameObject target, MouseEventType type)
    {
        // Acts only on mouse release while input is allowed.
        if (type != MouseEventType.UP || !canClick)
            return;

        colorClickedIndex = System.Array.IndexOf(buttons, target);

        // With two buttons, the one not chosen returns to full alpha and the chosen one is dimmed
        // to half alpha, keeping the RGB channels.
        SpriteRenderer sr0 = buttons[colorClickedIndex == 0 ? 1 : 0].GetComponent<SpriteRenderer>();
        sr0.color = new Color(sr0.color.r,sr0.color.g,sr0.color.b, 1);

        // Color al elegido

        SpriteRenderer sr = buttons[colorClickedIndex].GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r,sr.color.g,sr.color.b,0.5f);

     

        // Sound

        if (DoSound != null)
            DoSound(2);
        // Dirección que toma según color escogido

        if (colorClickedIndex != (int) magnet.CurrentChildIndex)
        {
            // The colour differs from the magnet, so the robot faces 0 degrees and is pushed
            // right; e.g. button 0 while the magnet shows 1.
            robotRigidBody2D.velocity = Vector2.zero;

            // Rotación

            robot.transform.rotation = Quaternion.identity;

            // Fuerza:

            robotRigidBody2D.AddForce(Vector2.right * robotAttractForce, ForceMode2D.Force);

            if (!robotRocket.activeSelf)
                robotRocket.SetActive(true);
        }
        else
        {
            // Same colour as the magnet: the robot is turned 180 degrees and pushed left.
            robotRigidBody2D.velocity = Vector2.zero;

            // Rotación 

            robot.transform.eulerAngles = new Vector3(0, 0, 180);


            // Fuerza:

            robotRigidBody2D.AddForce(Vector2.left * robotAttractForce, ForceMode2D.Force);

            if (!robotRocket.activeSelf)
                robotRocket.SetActive(true);
        }
    }

    void putQ()
    {
        canClick = true;

    }
}
