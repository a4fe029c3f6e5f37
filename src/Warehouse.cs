/*
 * Pre-builds reserves of player projectiles, enemy projectiles and enemies from the factory, each
 * stored as nodes in a List chosen by the owner's ID and a column. Start creates every list first
 * and only then fills column 0 with the count returned by the per-ID switch methods; column 1 is
 * created but left empty here. The arrays have 5 and 8 rows, so every ID below its sentinel, cast
 * to int, must fall inside those bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Warehouse : MonoBehaviour {
	/// <summary>
	/// Indexed [(int)PlayerID, column]; the 5 rows must cover every player ID before TOTALPLAYERS.
	/// </summary>
	private List[,] PlayerProjectiles = new List[5,2];
	
	/// <summary>
	/// Same layout per enemy ID; the 8 rows must cover every enemy ID before TOTALENEMIES.
	/// </summary>
	private List[,] EnemyProjectiles = new List[8,2];
	
	private List[,] Enemies = new List[8,2];
	
	// Use this for initialization
	void Start () {
		// Must run first, because the setup steps push into these lists and would otherwise hit
		// null array entries.
		InstantiateLists ();
		SetupProjectileLists ();
		
		SetupProjectilePools();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void InstantiateLists()
	{
		// System.Enum.GetValues returns values in ascending order, so breaking at the TOTALPLAYERS
		// sentinel skips it and any value after it.
		foreach (PlayerID playerEnum in System.Enum.GetValues(typeof(PlayerID)))
		{
			if (playerEnum == PlayerID.TOTALPLAYERS)
			{
				break;
			}
			
			// Column 0 receives the reserve nodes; column 1 starts empty.
			PlayerProjectiles[(int)playerEnum,0] = new List();
			
			PlayerProjectiles[(int)playerEnum,1] = new List();
		}
		
		foreach (EnemyID monsterEnum in System.Enum.GetValues(typeof(EnemyID))) {
			if (monsterEnum == EnemyID.TOTALENEMIES)
			{
				break;
			}
			
			EnemyProjectiles[(int)monsterEnum,0] = new List();
			
			EnemyProjectiles[(int)monsterEnum,1] = new List();
			
			Enemies[(int)monsterEnum,0] = new List();
			Enemies[(int)monsterEnum,1] = new List();
		}
		
	}
	
	private void SetupProjectileLists()
	{
		// For each player
		foreach (PlayerID playerEnum in System.Enum.GetValues(typeof(PlayerID)))
		{
			if (playerEnum == PlayerID.TOTALPLAYERS)
				{
					break;
				}
			
			// For our reserve list capacity
			for (int i = 0; i < GetPlayerProjectileReserveListNumber(playerEnum); i++)
			{
				// Create a projectile
				GameObject projectile = Factory.instance.CreatePlayerProjectile(playerEnum,false);
				
				// Only logged; the node is still built and pushed holding the null object.
				if (projectile == null)
				{
					Debug.Log("Factory gave us a null object! " + playerEnum);
				}
				
				// Create a node
				Node node = new Node(projectile);
				
				// Push into the list.
				PlayerProjectiles[(int)playerEnum,0].pushfront(node);
			}
		}
		
		// For each enemy
		foreach (EnemyID monsterEnum in System.Enum.GetValues(typeof(EnemyID))) {
			if (monsterEnum == EnemyID.TOTALENEMIES)
				{
					break;
				}
			
			// For our reserve list capacity
			for (int i = 0; i < GetEnemyProjectileReserveListNumber(monsterEnum); i++)
			{
				// Create a projectile
				GameObject projectile = Factory.instance.CreateEnemyProjectile(monsterEnum,false);
				
				if (projectile == null)
				{
					Debug.Log("Factory gave us a null object! " + monsterEnum);
				}
				
				// Create a node
				Node node = new Node(projectile);
				
				// Push into the list.
				EnemyProjectiles[(int)monsterEnum,0].pushfront(node);
			}
		}
	}
	
	private void SetupEnemyList()
	{
		// For each enemy
		foreach (EnemyID enemyEnum in System.Enum.GetValues(typeof(EnemyID))) {
			if (enemyEnum == EnemyID.TOTALENEMIES)
				{
					break;
				}
			
			// For our reserve list capacity
			for (int i = 0; i < GetEnemyReserveListNumber(enemyEnum); i++)
			{
				// Create an enemy
				GameObject enemy = Factory.instance.CreateEnemy(enemyEnum,false);
				
				if (enemy == null)
				{
					Debug.Log("Factory gave us a null object! " + enemyEnum);
				}
				
				// Create a node
				Node node = new Node(enemy);
				
				// Push into the list.
				Enemies[(int)enemyEnum,0].pushfront(node);
			}
		}
	}
	
	/// <summary>
	/// Walks every PlayerID value, TOTALPLAYERS included since there is no break, asking the
	/// factory for one projectile each; the node stays local to the loop.
	/// </summary>
	private void SetupProjectilePools()
	{
		// For each player
		foreach (PlayerID playerEnum in System.Enum.GetValues(typeof(PlayerID)))
		{
			//Create a projectile
			GameObject go = Factory.instance.CreatePlayerProjectile(playerEnum,false);
			
			//Create a node
			Node node = new Node(go);
		}
	}
	
	private int GetPlayerProjectileReserveListNumber(PlayerID playerEnum)
	{
		// Reserve sizes per player; the default -1 makes the caller's loop run zero times.
		switch(playerEnum)
		{
		case PlayerID.KSETH			: return 25;
		case PlayerID.NDOUL			: return 5;
		case PlayerID.UNCHAINED		: return 20;
		case PlayerID.XERNOK		: return 3;
		case PlayerID.ZOLWANI		: return 0;
		default						: return -1;
		}
	}
	
	private int GetEnemyProjectileReserveListNumber(EnemyID enemyEnum)
	{
		switch(enemyEnum)
		{
		case EnemyID.SANDGOLER		: return 5;
		case EnemyID.CLOUDGOLER		: return 5;
		case EnemyID.GOBBLER		: return 10;
		case EnemyID.HEAD 			: return 20;
		case EnemyID.SWORDDJINN		: return 20;
		// Only IDs above 9 are logged; IDs 0 through 9 without a case return -1 silently and get
		// no reserve.
		default						: if ((int)enemyEnum > 9) { Debug.Log("Trying to instantiate an enemy projectile with an invalid enemy enum: " + ((int)enemyEnum)); } return -1;
		}	
	}
	
	/// <summary>
	/// Enemy reserve counts used by SetupEnemyList; any unlisted ID is logged and returns -1, so no
	/// enemies are pooled for it.
	/// </summary>
	private int GetEnemyReserveListNumber(EnemyID enemyEnum)
	{
		switch(enemyEnum)
		{
		case EnemyID.HLAMP		: return 10;
		case EnemyID.SINLAMP	: return 10;
		case EnemyID.SEEKERLAMP	: return 5;
		case EnemyID.SANDGOLER	: return 3;
		case EnemyID.CLOUDGOLER	: return 3;
		case EnemyID.GOBBLER	: return 5;
		case EnemyID.HEAD 		: return 8;
		case EnemyID.SWORDDJINN		: return 7;
		default					: Debug.Log("Trying to instantiate an enemy projectile with an invalid enemy enum: " + ((int)enemyEnum)); return -1;
		}	
	}
}
