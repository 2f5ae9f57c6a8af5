/*
 * Builds one piece of a level made of recycled blocks: it fills its spawn points with obstacles
 * and honey, adds a random ground, links to neighbouring blocks and swaps its elements when the
 * world changes. The first OnDisable only reads the spot layout through Initialize. Each later
 * OnEnable spawns elements through Spawner into spawnedChildren, and each element's
 * BlockElement.Index is its slot in that list. RemoveMe tears a block down at the end of a frame,
 * and each later OnDisable detaches both neighbours, removes them too and resets state. A world
 * change steps through spawnedChildren one element per frame while NumBlocksChanging counts the
 * blocks still busy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Block : MonoBehaviour
{
    public Transform left;
	public Transform right;
	public Transform front;
	public Transform obstacles;
	public Transform honeys;
	public Transform portals;
    public Transform collectibles;
    public Transform ground;

	public bool shouldSpawnCollectible;

	/// <summary>
	/// The left and right edge markers are read in the block's local space, while Front and
	/// Position below are world positions.
	/// </summary>
	public Vector3 RightPosition
	{
		get
		{
			return right.localPosition;
		}
	}
	public Vector3 LeftPosition
	{
		get
		{
			return left.localPosition;
		}
	}

	public Vector3 Front
	{
		get
		{
			return front.position;
		}
	}
	
	public Vector3 Position
	{
		get
		{
			return cachedTransform.position;
		}
	}
	
	/// <summary>
	/// Pivot is the block's own local position, so it is relative to the block's parent.
	/// </summary>
	public Vector3 Pivot
	{
		get
		{
			return cachedTransform.localPosition;
		}
	}

	public Block RightBlock
	{
		get
		{
			return rightBlock;
		}
		set
		{
			rightBlock = value;
		}
	}
	public Block LeftBlock
	{
		get
		{
			return leftBlock;
		}
		set
		{
			leftBlock = value;
		}
	}
	
	/// <summary>
	/// The collider is looked up on every read, and the result is null when no right marker is set.
	/// </summary>
	public Collider RightCollider
	{
		get
		{
			if(right != null)
			{
				return right.GetComponent<Collider>();
			}
			return null;
		}
	}
	public Collider LeftCollider
	{
		get
		{
			if(left != null)
			{
				return left.GetComponent<Collider>();
			}
			return null;
		}
	}
	
	private Block leftBlock;
	private Block rightBlock;
	
	private bool nextBlockAlreadyCreated;
	/// <summary>
	/// Setting true spreads to both neighbours, and the early return on an unchanged value stops
	/// the spread from bouncing back. In a chain A-B-C, setting B reaches A and C, and their calls
	/// back into B return at once. Setting false stays on this block.
	/// </summary>
	public bool AlreadyHaveNext
	{
		get { return nextBlockAlreadyCreated;}
		set
		{
			if(nextBlockAlreadyCreated == value)
			{
				return;
			}
			
			nextBlockAlreadyCreated = value;
			
			if(nextBlockAlreadyCreated)
			{
				if(rightBlock != null)
				{
					rightBlock.AlreadyHaveNext = true;
				}
				
				if(leftBlock != null)
				{
					leftBlock.AlreadyHaveNext = true;
				}
			}
		}
	}
	
	private Block blockTemplate;
	public Block BlockTemplate
	{
		get
		{
			return blockTemplate;
		}
		set
		{
			blockTemplate = value;
		}
	}
	
	/// <summary>
	/// True until the first OnDisable. While it is true, OnEnable spawns nothing and OnDisable
	/// reads the spot layout instead of recycling.
	/// </summary>
	private bool firstEnable;
	
	private List<ElementHotSpot> spotsList;
	private List<ElementHotSpot> obstacleSpotsList;
	private ElementHotSpot worldPortalSpot;
	private ElementHotSpot hivePortalSpot;
	private ElementHotSpot collectibleSpot;
	private List<ElementHotSpot> honeyCombSpotsList;
	
	/// <summary>
	/// Holds every element this block spawned. DisableElement nulls a slot rather than removing it,
	/// so the Index held by each later element stays valid.
	/// </summary>
	private List<GameObject> spawnedChildren;
	
	private GameObject currentGround;
	
	private BlockManager blockManager;
	
	/// <summary>
	/// True while ChangeWorldObjects runs; a recycle stops it, and OnDisable gives its count back.
	/// </summary>
	private bool changingWorld;
	
	/// <summary>
	/// The lists are created here because the first OnDisable fills them through Initialize.
	/// </summary>
	private void Awake()
	{
		firstEnable = true;
		
		spotsList = new List<ElementHotSpot>();
		obstacleSpotsList = new List<ElementHotSpot>();
		honeyCombSpotsList = new List<ElementHotSpot>();
		
		spawnedChildren = new List<GameObject>();
		
		blockManager = GameManager.BlockManager;
	}
	
	private void Start ()
	{
	}

	/// <summary>
	/// Each enable after the first fills the block anew. The world change handler is attached on
	/// every enable, the first included, and detached in OnDisable.
	/// </summary>
	void OnEnable()
	{
		if(firstEnable == false)
		{
			PopulateBlock();
		}
	
		GameManager.WorldsManager.OnWorldChangeBegin += OnWorldChangeBegin;
	}
	
	void OnDisable()
	{
		if (firstEnable == true)
		{
			Initialize();
			
			firstEnable = false;
		}
		else
		{
			// Each neighbour's link back to this block is cut before it is removed, so when that
			// neighbour is disabled later, its own OnDisable finds no link back here.
			if(leftBlock != null)
			{
				leftBlock.rightBlock = null;
				leftBlock.RemoveMe();
				leftBlock = null;
			}
			
			if(rightBlock != null)
			{
				rightBlock.leftBlock = null;
				rightBlock.RemoveMe();
				rightBlock = null;
			}
			
			// Flags and edge colliders go back to their defaults so the recycled block can trigger
			// new neighbours again.
			nextBlockAlreadyCreated = false;
			shouldSpawnCollectible = false;
			
			if(LeftCollider != null)
			{
				LeftCollider.enabled = true;	
			}
			if(RightCollider != null)
			{
				RightCollider.enabled = true;	
			}
			
			blockTemplate = null;

			currentGround = null;
			
			// Only the list is cleared here; DestroyElement has already handed the objects in it
			// to Spawner.Destroy.
			spawnedChildren.Clear();
		}

		// The null check covers a WorldsManager that is already gone when the block is disabled.
		if(GameManager.WorldsManager != null)
		{
			GameManager.WorldsManager.OnWorldChangeBegin -= OnWorldChangeBegin;
			if(changingWorld)
			{
				changingWorld = false;
				GameManager.WorldsManager.NumBlocksChanging--;
			}
		}
	}
	
	void OnDestroy()
	{
	}
	
	/// <summary>
	/// A block with no obstacle and no honey spots spawns nothing, but it always gets a new ground.
	/// While blockManager.FirstPopulate is true, all elements appear in one frame; otherwise they
	/// appear one per frame.
	/// </summary>
	void PopulateBlock()
	{
		if (spotsList.Count > 0 || obstacleSpotsList.Count > 0)
		{
			if(!blockManager.FirstPopulate)
			{
				StartCoroutine(SpawnElements());
			}
			else
			{
				SpawnElements(true);
			}
		}
		
		ChangeGround();
	}
	
	/// <summary>
	/// Teardown starts only when something was spawned. With an empty list, the block and its
	/// ground are left as they are.
	/// </summary>
	void CleanObjects()
	{
		if(spawnedChildren.Count > 0)
		{	
			StartCoroutine(DestroyElement(0));
		}
	}

	void Initialize()
	{
		// The guard looks only at the honey and obstacle lists. It logs and returns when either
		// list is already filled.
		if (spotsList.Count > 0 || obstacleSpotsList.Count > 0)
		{
			Debug.LogError ("You are trying to initialize the block " + name + " two times.");
			return;
		}
		
		if (obstacles != null)
		{
			int numObjs = obstacles.GetChildCount ();
			
			for (int i = 0; i < numObjs; i++)
			{
				obstacleSpotsList.Add (obstacles.GetChild (i).GetComponent<ElementHotSpot> ());
			}
		}
		// Children of honeys are split by type. Honey spots are filled on every populate, and all
		// other types go to the honeycomb list used by SpawnHoneyComb.
		if (honeys != null)
		{
			int numObjs = honeys.GetChildCount ();
			for (int i = 0; i < numObjs; i++)
			{
				ElementHotSpot spot = honeys.GetChild (i).GetComponent<ElementHotSpot> ();
				if (spot.elementType == WorldsManager.ElementType.Honey)
				{
					spotsList.Add (spot);
				}
				else
				{
					honeyCombSpotsList.Add(spot);
				}
			}
		}
		
		// One world portal spot and one hive portal spot are kept. When there are several of a
		// type, the last child wins, and any other type is logged.
		if (portals != null)
		{
			int numObjs = portals.GetChildCount();
			for (int i = 0; i < numObjs; i++)
			{
				ElementHotSpot spot = portals.GetChild(i).GetComponent<ElementHotSpot>();
				if (spot.elementType == WorldsManager.ElementType.WorldPortal)
				{
					worldPortalSpot = spot;
				}
				else if (spot.elementType == WorldsManager.ElementType.HivePortal)
				{
					hivePortalSpot = spot;
				}
				else
				{
					Debug.LogError("Portal type not exist.");
				}
			}
		}
		
		// Only the first child of collectibles is used.
		if (collectibles != null && collectibles.GetChildCount()>0 )
		{
			collectibleSpot = collectibles.GetChild (0).GetComponent<ElementHotSpot> ();
		}
	}
	
	/// <summary>
	/// Spreads the work over frames: obstacles first, then honey, with a wait for the end of frame
	/// after each element. With 2 obstacle spots and 3 honey spots it takes five frames, and the
	/// elements get Index 0 to 4 in that order.
	/// </summary>
	IEnumerator SpawnElements()
	{
		for (int i=0; i<obstacleSpotsList.Count; i++)
		{
			WorldsManager.ElementType spawnType = obstacleSpotsList[i].elementType;
			// The element type value is the index into WorldsManager.Elements, so that list must
			// follow the ElementType order.
			GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];
			
			GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
			Transform cachedTransform = newElement.transform;
			
			cachedTransform.parent = obstacleSpotsList[i].transform;
			cachedTransform.localPosition = Vector3.zero;
			cachedTransform.localRotation = Quaternion.identity;
			
			BlockElement blockElement = newElement.GetComponent<BlockElement>();
			blockElement.Parent = this;
			blockElement.Index = spawnedChildren.Count;
			spawnedChildren.Add(newElement);
			
			// Activate after add to list
			newElement.active = true;
			
			yield return new WaitForEndOfFrame();
		}
		
		for (int i=0; i<spotsList.Count; i++)
		{
			WorldsManager.ElementType spawnType = spotsList[i].elementType;
			GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];
			
			GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
			Transform cachedTransform = newElement.transform;
			
			cachedTransform.parent = spotsList[i].transform;
			cachedTransform.localPosition  = Vector3.zero;
			cachedTransform.localRotation  = Quaternion.identity;
			
			BlockElement blockElement = newElement.GetComponent<BlockElement>();
			blockElement.Parent = this;
			blockElement.Index = spawnedChildren.Count;
			spawnedChildren.Add(newElement);

			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Does the same spawning as the coroutine, all within the calling frame.
	/// </summary>
	void SpawnElements(bool serial)
	{
		for (int i=0; i<obstacleSpotsList.Count; i++)
		{
			WorldsManager.ElementType spawnType = obstacleSpotsList[i].elementType;
			GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];
			
			GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
			Transform cachedTransform = newElement.transform;
			
			cachedTransform.parent = obstacleSpotsList[i].transform;
			cachedTransform.localPosition = Vector3.zero;
			cachedTransform.localRotation = Quaternion.identity;
			
			BlockElement blockElement = newElement.GetComponent<BlockElement>();
			blockElement.Parent = this;
			blockElement.Index = spawnedChildren.Count;
			spawnedChildren.Add(newElement);
			
			// Activate after add to list
			newElement.active = true;
		}

		for (int i=0; i<spotsList.Count; i++)
		{
			WorldsManager.ElementType spawnType = spotsList[i].elementType;
			GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];
			
			GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
			Transform cachedTransform = newElement.transform;
			
			cachedTransform.parent = spotsList[i].transform;
			cachedTransform.localPosition  = Vector3.zero;
			cachedTransform.localRotation  = Quaternion.identity;
			
			BlockElement blockElement = newElement.GetComponent<BlockElement>();
			blockElement.Parent = this;
			blockElement.Index = spawnedChildren.Count;
			spawnedChildren.Add(newElement);
		}
	}
	
	/// <summary>
	/// Needs the collectible spot found by Initialize. Here the element is activated before Parent
	/// and Index are set.
	/// </summary>
	public void SpawnCollectible()
	{
		WorldsManager.ElementType spawnType = collectibleSpot.elementType;
		GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];
		
		GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
		Transform cachedTransform = newElement.transform;
		
		cachedTransform.parent = collectibleSpot.transform;
		cachedTransform.localPosition  = Vector3.zero;
		cachedTransform.localRotation  = Quaternion.identity;
		newElement.active = true;
		
		
		BlockElement blockElement = newElement.GetComponent<BlockElement>();
		blockElement.Parent = this;
		blockElement.Index = spawnedChildren.Count;
		spawnedChildren.Add(newElement);
	}
	
	/// <summary>
	/// The portal spawns need the matching spot found by Initialize; without one, reading
	/// elementType throws a NullReferenceException.
	/// </summary>
	public void SpawnWorldPortal()
	{
		WorldsManager.ElementType spawnType = worldPortalSpot.elementType;
		GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];

		GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
		Transform cachedTransform = newElement.transform;

		cachedTransform.parent = worldPortalSpot.transform;
		cachedTransform.localPosition  = Vector3.zero;
		cachedTransform.localRotation  = Quaternion.identity;
		
		BlockElement blockElement = newElement.GetComponent<BlockElement>();
		blockElement.Parent = this;
		blockElement.Index = spawnedChildren.Count;
		spawnedChildren.Add(newElement);
	}
	
	public void SpawnHivePortal()
	{
		WorldsManager.ElementType spawnType = hivePortalSpot.elementType;
		GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)spawnType];
		
		GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
		Transform cachedTransform = newElement.transform;
		
		cachedTransform.parent = hivePortalSpot.transform;
		cachedTransform.localPosition  = Vector3.zero;
		cachedTransform.localRotation  = Quaternion.identity;
		
		BlockElement blockElement = newElement.GetComponent<BlockElement>();
		blockElement.Parent = this;
		blockElement.Index = spawnedChildren.Count;
		spawnedChildren.Add(newElement);
	}
	
	/// <summary>
	/// Picks one honeycomb spot at random. Random.Range with ints excludes the upper bound, so with
	/// 3 spots the index is 0, 1 or 2. The Honeycomb prefab is used whatever type the chosen spot
	/// has.
	/// </summary>
	public void SpawnHoneyComb()
	{
		if (honeyCombSpotsList.Count <= 0)
		{
			return;
		}
		
		int spotIndex = UnityEngine.Random.Range(0, honeyCombSpotsList.Count);

		GameObject templatePrefab = GameManager.WorldsManager.Elements[(int)WorldsManager.ElementType.Honeycomb];
		
		GameObject newElement = Spawner.Spawn (templatePrefab, Vector3.zero, Quaternion.identity, true);
		Transform cachedTransform = newElement.transform;
		
		cachedTransform.parent = honeyCombSpotsList[spotIndex].transform;
		cachedTransform.localPosition  = Vector3.zero;
		cachedTransform.localRotation  = Quaternion.identity;
		
		BlockElement blockElement = newElement.GetComponent<BlockElement>();
		blockElement.Parent = this;
		blockElement.Index = spawnedChildren.Count;
		spawnedChildren.Add(newElement);
	}

	/// <summary>
	/// Called with an element's own Index, as OnHoneyHit and CollectibleSelector do.
	/// ChangeWorldObjects later skips the null slot this leaves.
	/// </summary>
	public void DisableElement(int _index)
	{
		Spawner.Destroy(spawnedChildren[_index]);
		spawnedChildren[_index] = null;
	}

	#region Removing
	
	/// <summary>
	/// Waits for the end of the frame, then hands every spawned element, the ground and the block
	/// itself to Spawner.Destroy, in that order.
	/// </summary>
	IEnumerator DestroyElement(int _index)
	{
		yield return new WaitForEndOfFrame();
		for (int i=0; i<spawnedChildren.Count; i++)
		{
			Spawner.Destroy(spawnedChildren[i]);
		}
		
		Spawner.Destroy(currentGround);
		
		Spawner.Destroy(gameObject);
	}

	#endregion
	
	#region World Change
	
	/// <summary>
	/// Updates one element per frame. Null slots are skipped without waiting, so 4 slots with 1
	/// null take 3 frames. Only elements that carry WorldElement change, and a new random ground
	/// follows at the end.
	/// </summary>
	IEnumerator ChangeWorldObjects(WorldsManager.Worlds _newWorld)
	{
		for(int i = 0; i < spawnedChildren.Count; i++)
		{
			if(spawnedChildren[i] == null)
			{
				continue;
			}
            
			WorldElement worldElement = spawnedChildren[i].GetComponent<WorldElement>();
            if(worldElement != null)
			{
				worldElement.selectWorldObject(_newWorld);	
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		ChangeGround();
		
		// The counter is raised in OnWorldChangeBegin. A change stopped by a recycle is counted
		// down in OnDisable instead.
		changingWorld = false;
		GameManager.WorldsManager.NumBlocksChanging--;
	}
	
	#endregion
	
	/// <summary>
	/// A "Front" request is dropped once this block, or a block linked to it, is marked as having a
	/// next block. Requests for other directions always go to BlockManager.
	/// </summary>
	public void CreateNewBlock(string _direction)
    {
		if(nextBlockAlreadyCreated && (_direction == "Front"))
		{
			return;
		}
		
		GameManager.BlockManager.CreateNewBlock(this, _direction);
	}

	public void RemoveMe()
	{
		CleanObjects();
	}
	
	#region HelpFunctions

	protected Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if(_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			
			return _cachedTransform;
		}
	}
	#endregion

	#region Ground
	
	private void ChangeGround()
	{
		CreateGround();
	}
	
	/// <summary>
	/// The old ground, which is null on a block's first populate, goes to Spawner.Destroy first.
	/// Grounds must hold at least one prefab, because Random.Range(0, 0) gives 0 and the lookup
	/// then throws.
	/// </summary>
	private void CreateGround()
	{	
		Spawner.Destroy(currentGround);
		
		List<GameObject> grounds = GameManager.WorldsManager.Grounds;
		GameObject currentGroundPrefab = grounds[UnityEngine.Random.Range(0,grounds.Count)];

		currentGround = Spawner.Spawn(currentGroundPrefab, Vector3.zero, Quaternion.identity, true);

		currentGround.transform.parent = ground;
		currentGround.transform.localPosition = Vector3.zero;
	}

	#endregion

	#region On World Change Handler

	/// <summary>
	/// Each enabled block adds one to NumBlocksChanging here, and exactly one decrement matches it:
	/// at the end of ChangeWorldObjects, or in OnDisable if the block is recycled first.
	/// </summary>
	private void OnWorldChangeBegin(WorldsManager.Worlds _newWorld)
	{
		GameManager.WorldsManager.NumBlocksChanging++;
		changingWorld = true;
		
		StartCoroutine(ChangeWorldObjects(_newWorld));
	}
	
	#endregion
}
