/*
 * Makes an object cross the scene horizontally at random intervals. Two coroutines alternate:
 * waitTimer idles for a random minWait to maxWait seconds, picks a direction, places the object at
 * its start point on that side and switches Update to Move; resetTimer lets it move for resetTime
 * seconds, then switches back to Wait and restarts waitTimer. The properUpdate delegate holds
 * whichever of Move or Wait is current.
 */
using UnityEngine;
using System.Collections;

public class moveHorizontal : MonoBehaviour {
    public float speed = 10f, minWait = 30f , maxWait = 90f;
    private float resetTime;
    public int startPosX, startPosY, startPosZ;
    private int rand;
    private int direction = 1;
    public bool YVariance;
    public int YVarianceAmmount;
    

    delegate void ProperUpdate();
    private ProperUpdate properUpdate;

	// Use this for initialization
	void Start () {
        // Time to cover 650 units at this speed; with speed 10 a pass lasts 65 s.
        resetTime = 650.0f / speed;
        properUpdate = Wait;
        StartCoroutine(waitTimer());
	}
    private void Update()
    {
        properUpdate();
    }

    private void Move() {
        // Moves along world x only, by direction × speed units per second.
        transform.position = new Vector3(transform.position.x + (direction * speed * Time.deltaTime), transform.position.y, transform.position.z);
    }
    private void Wait()
    {

    }

    IEnumerator waitTimer() {
        yield return new WaitForSeconds(Random.Range(minWait, maxWait));
        // The int Random.Range excludes its max, so rand is 0 or 1 with even odds.
        rand = Random.Range(0, 2);
        if (rand == 0 ) {
            direction = -1;
            // Going left starts at +|startPosX| facing yaw 270, going right at -|startPosX| facing
            // yaw 90; Abs makes this hold whatever sign the field was left with.
            startPosX = Mathf.Abs(startPosX);
            transform.localEulerAngles = new Vector3(0, 270, 0);
        } else
        {
            direction = 1;
            startPosX = -Mathf.Abs(startPosX);
            transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        int yPos = startPosY;
        if (YVariance)
        {
            // The int range excludes its max again: with an amount of 5 the offset runs from -5 to
            // 4.
            yPos += Random.Range(-YVarianceAmmount, YVarianceAmmount);
        }
        transform.position = new Vector3(startPosX, yPos, startPosZ);
        properUpdate = Move;
        StartCoroutine(resetTimer());
    }

    IEnumerator resetTimer() {
        yield return new WaitForSeconds(resetTime);
        properUpdate = Wait;
        StartCoroutine(waitTimer());
    }
}
