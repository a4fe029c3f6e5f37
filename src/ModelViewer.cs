using UnityEngine;

/// <summary>
/// spins boss models in select screen.
/// </summary>
public class ModelViewer : MonoBehaviour
{
    //Y rotations of each boss- MUST keep it as numbers when assigning.
    const float NDoul = 288f;
    /// <summary>
    /// The five angles are spaced 72 degrees apart around a full circle.
    /// </summary>
    const float Unchained = 144;
    const float KSeth = 72f;
    const float Zernok = 216f;
    const float Zolwani = 0f;

    //speed of model spin.
    const float rotateSpeed = 75f;

    //color of the viewer- dictates which will rotate
    public ColorID myColor;

    //player type of the viewer- dictates which model is showing.
    private PlayerSelect playerType;

    //final rotation to destination
    public float lerpTo;

    //used to check the rotation
    private float rotCheck; 
    
    //checks y of current rotation
    private float yTemp;

    /// <summary>
    /// private delegate for rotating
    /// </summary>
    private RotUpdate rotUpdate;
    private delegate void RotUpdate();

    /// <summary>
    /// rotUpdate must be set before the first Update calls it.
    /// </summary>
    void Start()
    {
        rotUpdate = None;
    }
    void Update()
    {
        //rotating function check- important for requiring rotation update after changing function
        rotUpdate();
    }

    //empty function for when not rotating
    void None() { }
    /// <summary>
    /// rotates the model towards its destination each frame
    /// </summary>
    void Rotating()
    {
        //moves towards destination
        yTemp = Mathf.MoveTowards(yTemp, lerpTo, rotateSpeed * Time.deltaTime);
        // Unity reports localEulerAngles.y in the range 0 to 360. A yTemp shifted by 360 therefore
        // still reads back as the target angle, which is what ends the rotation.
        transform.localEulerAngles = new Vector3(0f, yTemp, 0f);

        //after destination is reached:
        if (transform.localEulerAngles.y.Equals(rotCheck))
        {
            //ends rotation
            rotUpdate = None;
        }
    }

    /// <summary>
    /// sets the model viewer's boss model from the player type of the viewer's color.
    /// </summary>
    [PunRPC]
    public void AdjustModelViewer()
    {
        //starts rotating
        rotUpdate = Rotating;
        // Starts from the current angle, so a new choice turns from wherever the previous turn
        // stopped.
        yTemp = this.transform.localEulerAngles.y;


        //assigns player type
        if (myColor == ColorID.RED)
        {
            // If myColor is neither RED nor BLUE, playerType keeps its previous value.
            playerType = GameplayController.instance.GetP1Type();
        }
        else if (myColor == ColorID.BLUE)
        {
            playerType = GameplayController.instance.GetP2Type();
        }

        //based on player type, lerpTo and check are assigned.
        switch (playerType)
        {
            case PlayerSelect.Chain:
                lerpTo = Unchained;
                rotCheck = Unchained;
                break;
            case PlayerSelect.Croc:
                lerpTo = Zolwani;
                rotCheck = Zolwani;
                break;
            case PlayerSelect.Kseth:
                lerpTo = KSeth;
                rotCheck = KSeth;
                break;
            case PlayerSelect.Mech:
                lerpTo = Zernok;
                rotCheck = Zernok;
                break;
            case PlayerSelect.Ndoul:
                lerpTo = NDoul;
                rotCheck = NDoul;
                break;
            // Rand faces the same angle as Zolwani.
            case PlayerSelect.Rand:
                lerpTo = 0f;
                rotCheck = 0f;
                break;
        }
        
        //this bit shortens the rotation via making it go through 0 (or zolwani's rotation) if more rotation is required to get to the destination.
        if (yTemp < lerpTo)
        {
            //far right edge is caused by the get function returning a negative value for the temp y (because no y rotation in Unity's transform returns in negative values)
            if(lerpTo - yTemp > 180) {
                // Turns the short way. For example, going from 0 to 288 sets yTemp to 360, so the
                // model turns 72 degrees down instead of 288 degrees up. Going from 288 to 0 makes
                // yTemp -72 instead.
                yTemp += 360f;
            }
        }
        else if (yTemp > lerpTo && yTemp - lerpTo > 180)
        {
            //if temp y is greater than lerpTo, this if statement is used.
            yTemp -= 360f;
        }
    }
}
