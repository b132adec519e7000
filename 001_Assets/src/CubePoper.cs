/*
 * Runs one cube-popping level. Clicking a cube from cubesToClick destroys it with a poof effect
 * and a pop sound, while Update watches the main cube's physics body to decide the outcome. When
 * that body rests on the finish collider the level is won, and when it rests on the background
 * collider it is lost. canClick gates both the clicks and the checks, and it is cleared at the
 * outcome, so only one result is reported. Results leave through LevelDone (0 for a win, 1 for a
 * loss) and sound requests through DoSound.
 */
using UnityEngine;
using UnityEngine.Events;
using SelbeRio.Events;
using SelbeRio.Visual;

public class CubePoper : MonoBehaviour
{
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner poofEffectPrefab;
    public GameObject[] cubesToClick;
    public ObjectSequence mainCube;
    public Rigidbody2D mainCubeRigidbody2D;
    public BoxCollider2D finishCubeCollider2D;
    public BoxCollider2D bgCollider2D;
    public bool canClick;

    public event UnityAction<int> LevelDone;
    public event UnityAction<int> DoSound; // 0 - bad, 1 - good, 2 - pop

    void Start()
    {
        foreach (GameObject cubeToClick in cubesToClick)
        {
            cubeToClick.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(CubeClicked);
        }

        putQ();
    }

    private void CubeClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick)
        {
            // Unsubscribing with a fresh delegate works because C# delegates compare equal by
            // target and method.
            target.GetComponent<MouseEventSystem>().MouseEvent -= new GenericMouseEvent<GameObject>.MouseDelegate(CubeClicked); // do not allow consecutive clicking

            Instantiate<ParticleSystemCleaner>(poofEffectPrefab, target.transform.position, Quaternion.identity);
            if (DoSound != null) DoSound(2);

            Destroy(target);
        }
    }

    private void putQ()
    {
        canClick = true;
    }

    void Update()
    {
        if (!canClick) return;

        // Waiting for IsSleeping means the cube has come to rest, so a cube sliding across the
        // finish or background collider does not end the level.
        if (mainCubeRigidbody2D.IsSleeping()) {
            if (mainCubeRigidbody2D.IsTouching(finishCubeCollider2D))
            {
                canClick = false;
                if (DoSound != null) DoSound(1);
                
                Debug.Log("END LEVEL GOOD");

                // Integer Random.Range excludes the upper bound, so this shows child 3 or 4.
                mainCube.setCurrentChildIndex(Random.Range(3, 5));
            
                Instantiate<ParticleSystemCleaner>(goodEffectPrefab, mainCube.transform.position, Quaternion.identity).ParticleSystemDone += new ParticleSystemEvent.ParticlySystemDoneDelegate(GoodEffectDone);
            }
            else if (mainCubeRigidbody2D.IsTouching(bgCollider2D)) // "lost"
            {
                canClick = false;
                if (DoSound != null) DoSound(0);

                // Same rule as above, so this shows child 1 or 2.
                mainCube.setCurrentChildIndex(Random.Range(1, 3));

                Debug.Log("GROUND HIT, RESET");
                
                Invoke("ResetGame", 2);
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        if (LevelDone != null) LevelDone(0);
    }

    private void ResetGame()
    {
        if (LevelDone != null) LevelDone(1);
    }
}
