/*
 * Spawns falling objects at this object's position on a timer that keeps itself going. Start finds
 * the _GameController object and makes the first SpawnObj call. Each call chooses what to create
 * from MainScript's Roll, then uses Invoke to schedule the next call after a delay set by
 * Hardness.
 */
using UnityEngine;

public class Spawn : MonoBehaviour {
public float minSpawnTime;
public float maxSpawnTime;


public GameObject gem;
public GameObject timeShifter;
public GameObject nuke;
public GameObject ghost;
public GameObject life;

public GameObject[] rocksArray;
GameObject gameController;

	// Use this for initialization
	void Start () {
		gameController = GameObject.Find ("_GameController");
		SpawnObj ();
	}

	void SpawnObj ()
	{
		int rollToSpawn = gameController.GetComponent<MainScript>().Roll(100);

			// Only spawners inside a horizontal band can make pickups or gems. The band's
			// half-width grows with screen width/height. Spawners outside the band always drop a
			// random rock.
			if (Mathf.Abs(transform.position.x) < 2.9333334f * Screen.width / Screen.height) {
            // A roll of up to 8 gives a bonus, 9 or 10 gives a gem, and anything higher gives a
            // rock. The bonus split is: up to 39 time shifter, up to 78 nuke, up to 98 ghost, up
            // to 100 life.
            if (rollToSpawn <= 8) {
                int rollBonusSpawner = gameController.GetComponent<MainScript>().Roll(100);
                if (rollBonusSpawner <= 39) {
                    Instantiate(timeShifter, transform.position, Quaternion.identity);
                } else if (rollBonusSpawner <= 78) {
                    Instantiate(nuke, transform.position, Quaternion.identity);
                } else if (rollBonusSpawner <= 98) {
                    Instantiate(ghost, transform.position, Quaternion.identity);
                } else if (rollBonusSpawner <= 100) {
                    Instantiate(life, transform.position, Quaternion.identity);
                }
            } else if (rollToSpawn <= 10) { 
				var spawnedGem = Instantiate(gem, transform.position, Quaternion.identity);
				spawnedGem.GetComponent<Gem>().spawnState = "Spawned";
            } else {
                Instantiate(rocksArray[Random.Range(0, rocksArray.GetLength(0))], transform.position, Quaternion.identity);
            }
        } else {
            Instantiate(rocksArray[Random.Range(0, rocksArray.GetLength(0))], transform.position, Quaternion.identity);
        }
		// The delay shrinks as Hardness and aspect ratio grow, with 0.11 s of random spread. For
		// example, minSpawnTime 2 with Hardness 1 on a 3:4 screen gives a delay of 1 to 1.11 s.
		Invoke("SpawnObj", Random.Range(0.5f * minSpawnTime / (1.3333334f * Screen.width / Screen.height * gameController.GetComponent<MainScript>().Hardness),0.5f * minSpawnTime / (1.3333334f * Screen.width/ Screen.height * gameController.GetComponent<MainScript>().Hardness) + 0.11f));
	}
}
