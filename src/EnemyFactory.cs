using UnityEngine;

public class EnemyFactory
{
    private static EnemyFactory m_instance;

    //enemies waiting to be used again, one list per EnemyID
    private List[] m_Enemies = new List[(int)EnemyID.TOTALENEMIES];

    private EnemyFactory()
    {
    }

    public static EnemyFactory instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EnemyFactory();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Called by the EnemySpawner when it starts: drops the enemies pooled in an earlier match.
    /// </summary>
    public void SetUpFactory()
    {
        m_Enemies = new List[(int)EnemyID.TOTALENEMIES];
        for (int i = 0; i < (int)EnemyID.TOTALENEMIES; ++i)
        {
            m_Enemies[i] = new List();
        }
    }

    /// <summary>
    /// Player 1 (the spawner's side): a pooled enemy of that kind, or a new one whose id is the
    /// next free one. The enemy comes back active and waits for Activate.
    /// </summary>
    public _Enemy SpawnEnemy(EnemyID inEnemyEnum)
    {
        if (m_Enemies[(int)inEnemyEnum].getSize() > 0)
        {
            GameObject enemy = m_Enemies[(int)inEnemyEnum].popfront().node;
            enemy.SetActive(true);
            return enemy.GetComponent<_Enemy>();
        }

        return CreateEnemy(inEnemyEnum, EnemyNetworkController.instance.GetEnemyCount());
    }

    /// <summary>
    /// The other client: the enemy player 1 gave that id, built here if it is new.
    /// </summary>
    public _Enemy SpawnEnemy(EnemyID inEnemyEnum, int inId)
    {
        if (inId < EnemyNetworkController.instance.GetEnemyCount())
        {
            _Enemy enemy = EnemyNetworkController.instance.GetEnemy(inId);
            enemy.gameObject.SetActive(true);
            return enemy;
        }

        return CreateEnemy(inEnemyEnum, inId);
    }

    private _Enemy CreateEnemy(EnemyID inEnemyEnum, int inId)
    {
        GameObject enemyObject = Factory.instance.CreateEnemy(inEnemyEnum, true);
        _Enemy tempEnemy = enemyObject.GetComponent<_Enemy>();

        Node tempNode = new Node(enemyObject);
        tempNode.id = inId;
        tempEnemy.SetNode(tempNode);
        tempEnemy.SetObjectId(inId);
        EnemyNetworkController.instance.AddEnemy(tempEnemy);

        return tempEnemy;
    }

    public void ReturnEnemyToFactory(_Enemy inEnemy)
    {
        // Only the spawner's side hands enemies out of the pools; the other client finds them by id.
        if (GameplayController.instance.IsPlayer1())
        {
            m_Enemies[(int)inEnemy.GetID()].pushfront(inEnemy.myNode);
        }
    }
}
