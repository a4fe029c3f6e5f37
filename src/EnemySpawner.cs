using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the match's waves from PrefabManager's three text files, on player 1 only (offline counts
/// as player 1); the other client gets each enemy through EnemyNetworkController. In every file an
/// entry is one line of fields separated by spaces, and lines are numbered from 0.
///   spawnDataFile:   ENEMY HEIGHT ANGLE DIRECTION COLOR LIFESPAN LIVES HEALTH HSPEED VSPEED [PATTERN]
///                    (EnemyID, Direction and ColorID names; 0 lives or health takes the enemy's own
///                    default; HEAD lines end with a HeadShotPatterns name, VASE lines with a
///                    VasePatterns name)
///   waveDataFile:    the spawn lines that one wave brings at once
///   waveSetDataFile: DELAY WAVE, the match's waves in order. A wave starts DELAY seconds after the
///                    one before it is over (the first one after the start). A wave is over when
///                    all its enemies are gone, killed or faded at the end of their lifespan; when
///                    the last one is over the match ends.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	private static readonly char[] SPACES = { ' ', '\t', '\r' };
	private static readonly char[] NEWLINE = { '\n' };

	private List<string[]> m_spawns;
	private List<string[]> m_waves;
	private List<string[]> m_waveSet;

	// The enemies of the current wave still in play, by their sNode.
	private List m_enemies;

	private WaveWarnings m_warnings;

	void Start()
	{
		if (GameplayController.instance.IsPlayer1())
		{
			m_spawns = ReadLines(PrefabManager.instance.spawnDataFile.text);
			m_waves = ReadLines(PrefabManager.instance.waveDataFile.text);
			m_waveSet = ReadLines(PrefabManager.instance.waveSetDataFile.text);
			m_enemies = new List();
			m_warnings = PrefabManager.instance.WaveWarningText.GetComponent<WaveWarnings>();

			EnemyFactory.instance.SetUpFactory();
			StartCoroutine(RunWaves());
		}
	}

	/// <summary>
	/// The fields of each line that holds any.
	/// </summary>
	private List<string[]> ReadLines(string file)
	{
		List<string[]> lines = new List<string[]>();
		int start = 0;

		while (start < file.Length)
		{
			string line = Utilities.ReadTill(file, NEWLINE, ref start);
			start += 1; // past the '\n'

			List<string> fields = new List<string>();
			int i = 0;
			while (Utilities.ReadSkip(line, SPACES, ref i) != "fail skip")
			{
				fields.Add(Utilities.ReadTill(line, SPACES, ref i));
			}

			if (fields.Count > 0)
			{
				lines.Add(fields.ToArray());
			}
		}

		return lines;
	}

	IEnumerator RunWaves()
	{
		for (int w = 0; w < m_waveSet.Count; ++w)
		{
			yield return new WaitForSeconds(ReadFloat(m_waveSet[w][0]));

			if (w == 0)
			{
				m_warnings.StartBegginingWarning();
			}
			if (w == m_waveSet.Count - 1)
			{
				m_warnings.StartFinalWarning();
			}

			SoundManager.instance.pv_sound.RPC("PlayWaveSpawn", PhotonTargets.All);
			string[] wave = m_waves[int.Parse(m_waveSet[w][1])];
			for (int i = 0; i < wave.Length; ++i)
			{
				Spawn(m_spawns[int.Parse(wave[i])]);
			}

			while (m_enemies.getSize() > 0)
			{
				yield return null;
			}
		}

		GameplayController.instance.EndMatch();
	}

	private void Spawn(string[] data)
	{
		EnemyID id = (EnemyID)System.Enum.Parse(typeof(EnemyID), data[0]);
		float height = ReadFloat(data[1]);
		float angle = ReadFloat(data[2]);
		Direction dir = (Direction)System.Enum.Parse(typeof(Direction), data[3]);
		ColorID color = (ColorID)System.Enum.Parse(typeof(ColorID), data[4]);
		float lifespan = ReadFloat(data[5]);
		int lives = int.Parse(data[6]);
		int health = int.Parse(data[7]);
		float hSpeed = ReadFloat(data[8]);
		float vSpeed = ReadFloat(data[9]);

		ParticleFactory.instance.SpawnPortalParticleEffect(true, height, angle, color);

		_Enemy enemy = EnemyFactory.instance.SpawnEnemy(id);
		enemy.SetSpawner(this);
		Node node = new Node(enemy.gameObject);
		node.id = enemy.GetObjectId();
		enemy.SetSNode(node);
		m_enemies.pushfront(node);

		// Sent before Activate and the patterns, whose RPCs need the other client's copy.
		EnemyNetworkController.instance.GetPhotonView().RPC("RPCNetworkSpawnEnemy", PhotonTargets.Others, (int)id, enemy.GetObjectId(), height, angle, (int)dir, (int)color, lifespan, lives, health, hSpeed, vSpeed);
		enemy.Activate(height, angle, dir, color, lifespan, lives, health, hSpeed, vSpeed);

		if (id == EnemyID.HEAD)
		{
			((head)enemy).SetPattern((HeadShotPatterns)System.Enum.Parse(typeof(HeadShotPatterns), data[10]));
		}
		else if (id == EnemyID.VASE)
		{
			((vase)enemy).SetPattern((VasePatterns)System.Enum.Parse(typeof(VasePatterns), data[10]));
		}
	}

	private float ReadFloat(string field)
	{
		return float.Parse(field, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Called by an enemy of this spawner when it is gone, with its factory node.
	/// </summary>
	public void removeFromList(Node n)
	{
		m_enemies.remove(n.node.GetComponent<_Enemy>().sNode);
	}
}
