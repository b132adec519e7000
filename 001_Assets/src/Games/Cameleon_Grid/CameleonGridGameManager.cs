using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One level: the chameleon steps one grid cell at a time by arrow keys, WASD or clicks, and must
/// collect every popcorn. Buckets switch which sequence child it shows, and that child decides
/// which electric fields it may cross. It reports LevelDone(0) on success and LevelDone(1) after a
/// fatal field. DoSound sends 0 for fatal, 1 for popcorn and 2 for a bucket.
/// </summary>
public class CameleonGrid : MonoBehaviour
{
	public ParticleSystemCleaner		popcornEffectPrefab;
	public ParticleSystemCleaner		fieldEffectPrefab;

	public GridRep				grid;

	public ObjectSequence		cameleon;
	public Transform			cameleonTransform;

	/// <summary>
	/// Used as the tween duration in seconds for one step, so a larger value means a slower move.
	/// </summary>
	public float				moveSpeed = 0.3f;
	/// <summary>
	/// Offset from the cell centre where the chameleon rests; its axis and sign depend on the last
	/// move direction.
	/// </summary>
	public float				cameleonPositionFix = 0.3f;

	public GameObject[]			popcorns;

	public bool					canClick;

	// level done delegate
	public event UnityAction<int> LevelDone;

	// sound request delegate
	public event UnityAction<int> DoSound;

	public bool					isMoving;

	private int					cameleonXCoord;
	private int					cameleonYCoord;

	private KeyboardEventSystem keyboard;

	[ReadOnly]
	public bool					moveLeft;
	[ReadOnly]
	public bool					moveRight;
	[ReadOnly]
	public bool					moveUp;
	[ReadOnly]
	public bool					moveDown;

	private int					popcornCollected;

	Vector3						leftLegOriginalPosition;
	Vector3						rightLegOriginalPosition;

	/// <summary>
	/// The arrow keys lose their maps and keys before being added again, so each level instance
	/// starts from the same arrow setup. WASD are mapped onto the arrows because the key handler
	/// only compares arrow key codes.
	/// </summary>
	void Start() 
	{
		// register keyboard event
		keyboard = KeyboardEventSystem.getInstance();

		// clear arrows
		keyboard.removeMap(KeyCode.LeftArrow);
		keyboard.removeMap(KeyCode.RightArrow);
		keyboard.removeMap(KeyCode.UpArrow);
		keyboard.removeMap(KeyCode.DownArrow);

		// clear non-standard moveset
		keyboard.removeKey(KeyCode.LeftArrow);
		keyboard.removeKey(KeyCode.RightArrow);
		keyboard.removeKey(KeyCode.UpArrow);
		keyboard.removeKey(KeyCode.DownArrow);

		// give arrows the dedicated movemenet
		keyboard.addKey(KeyCode.LeftArrow);
		keyboard.addKey(KeyCode.RightArrow);
		keyboard.addKey(KeyCode.UpArrow);
		keyboard.addKey(KeyCode.DownArrow);

		// map WASD to default movement
		keyboard.addMap(KeyCode.A, KeyCode.LeftArrow);
		keyboard.addMap(KeyCode.D, KeyCode.RightArrow);
		keyboard.addMap(KeyCode.W, KeyCode.UpArrow);
		keyboard.addMap(KeyCode.S, KeyCode.DownArrow);

		// assign keyboard events
		keyboard.KeyBoardEvent += keyboard_KeyBoardEvent;

		// configure the event system for the cameleon object
		cameleon.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += CameleonTriggerEntered;

		// cicle cell configuration
		for (int i = 0; i < this.grid.Length; i++) 
		{
			// Every cell gets a click handler; CellClicked reads the cell position back from the
			// cell's name.
			for (int j = 0; j <  this.grid[i].elements.Length; j++) 
			{
				// get script
				MouseEventSystem script = this.grid[i][j].GetOrAddComponent<MouseEventSystem>();

				// assign event
				script.MouseEvent += CellClicked;
			}
		}

		// store original leg positions
		this.leftLegOriginalPosition = this.cameleon.CurrentChild.transform.GetChild(2).localPosition;
		// The legs are children 2 and 3 of the current sequence child. These rest positions come
		// from the starting child but are restored on every child, so all children need the same
		// leg layout.
		this.rightLegOriginalPosition = this.cameleon.CurrentChild.transform.GetChild(3).localPosition;

		// put self q
		putQ();
	}

	/// <summary>
	/// Cell names must have the form prefix_row_column, and int.Parse throws on any other shape.
	/// The first number is the row (cameleonXCoord), which grows downward.
	/// </summary>
	void CellClicked(GameObject target, MouseEventType type) 
	{
		// check for interaction availability
		if(this.canClick == false) return;

		// chek for mouse down
		if(type == MouseEventType.DOWN)
		{
			// split the name
			string[] splits = target.name.Split('_');

			// get the coordinates from there
			int x = int.Parse(splits[1]);
			int y = int.Parse(splits[2]);

			// check for correct cell
			if((cameleonXCoord - x > 1 || cameleonXCoord - x < -1 || (cameleonYCoord - y > 1 || cameleonYCoord - y < -1)))
			{
				// do nothing
				return;
			}

			// The range check above lets diagonal neighbours through, and this order resolves
			// them: a row change wins over a column change. From (2,2), a click on (3,3) moves
			// down. A click on the chameleon's own cell matches no branch.
			if(x > cameleonXCoord)
			{
				// go to down
				GoDown();
			}
			else if(y > cameleonYCoord)
			{
				// go to right
				GoRight();
			}
			else if(x < cameleonXCoord)
			{
				// go to up
				GoUp();
			}
			else if(y < cameleonYCoord)
			{
				// go to left
				GoLeft();
			}
		}
	}

	
	/// <summary>
	/// Triggers are told apart by case-sensitive substrings of the other collider's name, tested in
	/// this order. A name holding two of them takes the first branch.
	/// </summary>
	void CameleonTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		// freeze pickup
		if(other.name.Contains("bucket") == true)
		{
			// Code 2 plays the pickup sound. The chameleon switches to the child one past the
			// bucket's own index, so a bucket showing child 1 gives child 2.
			if(DoSound != null) DoSound(2);

			// get the cameleon animation
			this.cameleon.CurrentChild.GetComponent<Animator>().enabled = false;
			// The animator is stopped and the legs reset before the switch, so the child being
			// left stays in its rest pose.
			this.cameleon.CurrentChild.transform.GetChild(2).localPosition = this.leftLegOriginalPosition;
			this.cameleon.CurrentChild.transform.GetChild(3).localPosition = this.rightLegOriginalPosition;

			// change to frozen cameleon
			this.cameleon.setCurrentChildIndex((int)other.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex + 1);

			// get the cameleon animation
			this.cameleon.CurrentChild.GetComponent<Animator>().enabled = true;

			// destroy pickup
			Destroy(other.gameObject);
		}
		// elecrtic field detected
		else if(other.name.Contains("electric") == true)
		{
			// raise electricity 
			other.gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
			// The field goes to child 0 and loses its collider, so it fires once and no longer
			// blocks moves. The chameleon returns to child 0.
			other.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			
			// get the cameleon animation
			this.cameleon.CurrentChild.GetComponent<Animator>().enabled = false;
			this.cameleon.CurrentChild.transform.GetChild(2).localPosition = this.leftLegOriginalPosition;
			this.cameleon.CurrentChild.transform.GetChild(3).localPosition = this.rightLegOriginalPosition;

			// change to default cameleon
			this.cameleon.setCurrentChildIndex(0);

			// get the cameleon animation
			this.cameleon.CurrentChild.GetComponent<Animator>().enabled = true;
		}
		// popcorn detected
		else if(other.name.Contains("Popcorn") == true)
		{
			// Each popcorn is destroyed on contact, so it counts once. When the count reaches the
			// popcorns array length, input stops and ChangeLevel runs 2 seconds later. Invoke
			// finds that method by name, so renaming it breaks this without an error.
			if(DoSound != null) DoSound(1);

			// pop the popcorn
			Instantiate(popcornEffectPrefab, other.transform.position, Quaternion.identity);
			
			// destroy popcorn
			Destroy(other.gameObject);

			// update collected
			popcornCollected++;

			// check if all are popped
			if(popcornCollected >= popcorns.Length)
			{
				// stop input
				this.canClick = false;

				// schedule continue level
				Invoke("ChangeLevel", 2);
			}
		}
	}

	/// <summary>
	/// Code 0 tells the level manager the level was solved.
	/// </summary>
	void ChangeLevel()
	{
		if(LevelDone != null) LevelDone(0);
	}

	/// <summary>
	/// Only PRESSED events trigger a step.
	/// </summary>
	void keyboard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
	{
		// check for input
		if(this.canClick == false) return;

		// test for down
		if(keyboardEventType == KeyboardEventType.PRESSED)
		{
			// react for specific keys
			if(keyCode == KeyCode.LeftArrow)
			{
				GoLeft();
			}
			else if(keyCode == KeyCode.RightArrow)
			{
				GoRight();
			}
			else if(keyCode == KeyCode.UpArrow)
			{
				GoUp();
			}
			else if(keyCode == KeyCode.DownArrow)
			{
				GoDown();
			}
		}
	}

	/// <summary>
	/// Moving up lowers the row. A target cell whose own sequence shows child 0 cannot be entered.
	/// If the cell's third child is an electric field showing a non-zero child that differs from
	/// the chameleon's child, the chameleon is hidden and input stops. The level then ends through
	/// BadEffectDone once the effect finishes. Any other enterable cell starts a tweened step, and
	/// no move starts while one is running.
	/// </summary>
	void GoUp() 
	{
		// check for moving
		if(this.isMoving == true) return;

		// check if possible
		if(this.cameleonXCoord > 0)
		{
			// check for obtacle
			if(this.grid[cameleonXCoord - 1][cameleonYCoord].GetComponent<ObjectSequence>().CurrentChildIndex != 0)
			{
				// check for fire element
				if(this.grid[cameleonXCoord - 1][cameleonYCoord].transform.childCount > 2)
				{
					// get the object sequence
					ObjectSequence puzzle = this.grid[cameleonXCoord - 1][cameleonYCoord].transform.GetChild(2).gameObject.GetComponent<ObjectSequence>();

					// check for correct type
					if(puzzle.name.Contains("electric") == true && puzzle.CurrentChildIndex != 0 && puzzle.CurrentChildIndex != this.cameleon.CurrentChildIndex)
					{
						// disable movemenets
						this.canClick = false;

						// audio
						if(this.DoSound != null) this.DoSound(0);

						// hide cameleon
						this.cameleon.gameObject.SetActive(false);

						// generate effect
						Instantiate(this.fieldEffectPrefab, this.cameleon.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;

						// exit method
						return;
					}
				}

				// change coordinate
				this.cameleonXCoord--;

				// Setting Transform.parent keeps the world position, so with an unchanged heading
				// the chameleon starts the step from where it stands. On a turn it is first
				// snapped to the old cell's centre. The angle is compared exactly.
				if(this.cameleonTransform.rotation.eulerAngles.z != 180f) this.cameleonTransform.localPosition = Vector3.zero;
				this.cameleonTransform.parent = this.grid[this.cameleonXCoord][this.cameleonYCoord].transform;

				// Headings are absolute: down 0, right 90, up 180, left 270 degrees.
				this.cameleonTransform.rotation = Quaternion.identity;
				this.cameleonTransform.Rotate(new Vector3(0, 0, 180f));

				// start animation
				this.cameleon.CurrentChild.GetComponent<Animator>().enabled = true;

				// The step ends at the resting offset for this heading. With cameleonPositionFix
				// 0.3 it stops at (0, -0.3) in the new cell; down uses +y, right -x and left +x.
				this.cameleonTransform.DOLocalMove(new Vector3(0, -1 * this.cameleonPositionFix, 0), this.moveSpeed).SetEase(Ease.Linear).OnComplete(() => 
				{
					CheckMove();
				});
				
				// Cleared again only by CheckMove when the tween completes.
				this.isMoving = true;
			}
		}
	}

	/// <summary>
	/// Code 1 makes the level manager replay this level.
	/// </summary>
	void BadEffectDone(ParticleSystemEvent target)
	{
		if(LevelDone != null) LevelDone(1);
	}

	/// <summary>
	/// Moving right raises the column, bounded by grid.cols - 1; otherwise the same rules as GoUp
	/// apply.
	/// </summary>
	void GoRight() 
	{
		// check for moving
		if(this.isMoving == true) return;

		// check if possible
		if(this.cameleonYCoord < this.grid.cols - 1)
		{
			// check for obtacle
			if(this.grid[cameleonXCoord][cameleonYCoord + 1].GetComponent<ObjectSequence>().CurrentChildIndex != 0)
			{
				// check for fire element
				if(this.grid[cameleonXCoord][cameleonYCoord + 1].transform.childCount > 2)
				{
					// get the object sequence
					ObjectSequence puzzle = this.grid[cameleonXCoord][cameleonYCoord + 1].transform.GetChild(2).gameObject.GetComponent<ObjectSequence>();

					// check for correct type
					if(puzzle.name.Contains("electric") == true && puzzle.CurrentChildIndex != 0 && puzzle.CurrentChildIndex != this.cameleon.CurrentChildIndex)
					{
						// disable movemenets
						this.canClick = false;

						// audio
						if(this.DoSound != null) this.DoSound(0);

						// hide cameleon
						this.cameleon.gameObject.SetActive(false);

						//generate effect
						Instantiate(this.fieldEffectPrefab, this.cameleon.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;

						// exit method
						return;
					}
				}

				// change coordinate
				this.cameleonYCoord++;

				if(this.cameleonTransform.rotation.eulerAngles.z != 90f) this.cameleonTransform.localPosition = Vector3.zero;
				this.cameleonTransform.parent = this.grid[this.cameleonXCoord][this.cameleonYCoord].transform;
				
				this.cameleonTransform.rotation = Quaternion.identity;
				this.cameleonTransform.Rotate(new Vector3(0, 0, 90f));

				// start animation
				this.cameleon.CurrentChild.GetComponent<Animator>().enabled = true;

				this.cameleonTransform.DOLocalMove(new Vector3(-1 * this.cameleonPositionFix, 0, 0), this.moveSpeed).SetEase(Ease.Linear).OnComplete(() => 
				{
					CheckMove();
				});
				
				this.isMoving = true;
			}
		}
	}

	/// <summary>
	/// Moving down raises the row, bounded by grid.rows - 1, with the same rules as GoUp. This
	/// heading is rotation 0, so no Rotate call follows the reset.
	/// </summary>
	void GoDown() 
	{
		// check for moving
		if(this.isMoving == true) return;

		// check if possible
		if(this.cameleonXCoord < this.grid.rows - 1)
		{
			// check for obtacle
			if(this.grid[cameleonXCoord + 1][cameleonYCoord].GetComponent<ObjectSequence>().CurrentChildIndex != 0)
			{
				// check for fire element
				if(this.grid[cameleonXCoord + 1][cameleonYCoord].transform.childCount > 2)
				{
					// get the object sequence
					ObjectSequence puzzle = this.grid[cameleonXCoord + 1][cameleonYCoord].transform.GetChild(2).gameObject.GetComponent<ObjectSequence>();

					// check for correct type
					if(puzzle.name.Contains("electric") == true && puzzle.CurrentChildIndex != 0 && puzzle.CurrentChildIndex != this.cameleon.CurrentChildIndex)
					{
						// disable movemenets
						this.canClick = false;

						// audio
						if(this.DoSound != null) this.DoSound(0);

						// hide cameleon
						this.cameleon.gameObject.SetActive(false);

						// generate effect
						 Instantiate(this.fieldEffectPrefab, this.cameleon.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;

						// exit method
						return;
					}
				}

				// change coordinate
				this.cameleonXCoord++;

				if(this.cameleonTransform.rotation.eulerAngles.z != 0f) this.cameleonTransform.localPosition = Vector3.zero;
				this.cameleonTransform.parent = this.grid[this.cameleonXCoord][this.cameleonYCoord].transform;

				this.cameleonTransform.rotation = Quaternion.identity;

				// start animation
				this.cameleon.CurrentChild.GetComponent<Animator>().enabled = true;

				this.cameleonTransform.DOLocalMove(new Vector3(0, 1 * this.cameleonPositionFix, 0), this.moveSpeed).SetEase(Ease.Linear).OnComplete(() => 
				{
					CheckMove();
				});
				
				this.isMoving = true;
			}
		}
	}

	/// <summary>
	/// Moving left lowers the column; the same rules as GoUp apply.
	/// </summary>
	void GoLeft() 
	{
		// check for moving
		if(this.isMoving == true) return;

		// check if possible
		if(this.cameleonYCoord > 0)
		{
			// check for obtacle
			if(this.grid[cameleonXCoord][cameleonYCoord - 1].GetComponent<ObjectSequence>().CurrentChildIndex != 0)
			{
				// check for fire element
				if(this.grid[cameleonXCoord][cameleonYCoord - 1].transform.childCount > 2)
				{
					// get the object sequence
					ObjectSequence puzzle = this.grid[cameleonXCoord][cameleonYCoord - 1].transform.GetChild(2).gameObject.GetComponent<ObjectSequence>();

					// check for correct type
					if(puzzle.name.Contains("electric") == true && puzzle.CurrentChildIndex != 0 && puzzle.CurrentChildIndex != this.cameleon.CurrentChildIndex)
					{
						// disable movemenets
						this.canClick = false;

						// audio
						if(this.DoSound != null) this.DoSound(0);

						// hide cameleon
						this.cameleon.gameObject.SetActive(false);

						// generate effect
						Instantiate(this.fieldEffectPrefab, this.cameleon.transform.position, Quaternion.identity).ParticleSystemDone += BadEffectDone;

						// exit method
						return;
					}
				}

				// change coordinate
				this.cameleonYCoord--;

				if(this.cameleonTransform.rotation.eulerAngles.z != 270f) this.cameleonTransform.localPosition = Vector3.zero;
				this.cameleonTransform.parent = this.grid[this.cameleonXCoord][this.cameleonYCoord].transform;

				this.cameleonTransform.rotation = Quaternion.identity;
				this.cameleonTransform.Rotate(new Vector3(0, 0, 270f));

				// start animation
				this.cameleon.CurrentChild.GetComponent<Animator>().enabled = true;

				this.cameleonTransform.DOLocalMove(new Vector3(1 * this.cameleonPositionFix, 0, 0), this.moveSpeed).SetEase(Ease.Linear).OnComplete(() => 
				{
					CheckMove();
				});
				
				this.isMoving = true;
			}
		}
	}

	/// <summary>
	/// Stops the walk animation and puts the legs back, so the chameleon holds a still pose until
	/// the next step.
	/// </summary>
	void CheckMove()
	{
		this.isMoving = false;

		// store the cameleon animation
		Animator animator = this.cameleon.CurrentChild.GetComponent<Animator>();

		// close animator
		animator.enabled = false;

		// reset legs
		this.cameleon.CurrentChild.transform.GetChild(2).localPosition = this.leftLegOriginalPosition;
		this.cameleon.CurrentChild.transform.GetChild(3).localPosition = this.rightLegOriginalPosition;
	}

	/// <summary>
	/// Reads the starting cell from the parent's name, in the same prefix_row_column form as the
	/// cells. The chameleon is placed at the offset a downward step ends at. Input stays off until
	/// this runs.
	/// </summary>
	void putQ()
	{
		// get the split 
		string[] spl =  cameleonTransform.parent.name.Split('_');

		this.cameleonXCoord = int.Parse(spl[1]);
		this.cameleonYCoord = int.Parse(spl[2]);

		// set starting position
		cameleonTransform.localPosition = new Vector3(0, cameleonPositionFix, 0);

		// enable input
		this.canClick = true;
	}

	/// <summary>
	/// The keyboard comes from getInstance rather than from this object, so the handler is removed
	/// here. The level manager destroys levels on replay and advance.
	/// </summary>
	void OnDestroy()
	{
		// remove from event 
		keyboard.KeyBoardEvent -= keyboard_KeyBoardEvent;
	}
}
