/*
 * Drives a spinning vase enemy that stays idle until it gets one of three movement patterns, then
 * moves by angle and height between heights 1 and 10. The current leg lives in the myUpdate
 * delegate. Saw alternates a rising diagonal with a straight drop, square alternates vertical runs
 * with one-second horizontal runs timed by HorizontalTimer, and triangle bounces diagonally.
 * Boundary checks at the height limits and the timer swap legs, while Freeze stores the active leg
 * and ThawOut restores it.
 */
using UnityEngine;
using System.Collections;

public class vase : _Enemy
{
    // class constants
    private const float diagonalTime = 0.75f;
    private const float verticalTime = 0.75f;
    private const float horizontalTime = 1f;
    /// <summary>
    /// Degrees per second of spin about the vertical axis, signed by facing.
    /// </summary>
    private const float spinSpeed = 50f;

    // instance members
    private int randomDir;
    /// <summary>
    /// Chosen pattern, which VerticalCheck and updateForPing branch on.
    /// </summary>
    private VasePatterns myPattern;

    // overridden methods
    protected override void Awake()
    {
        // No movement until a pattern is set.
        myUpdate = NullUpdate;
        myMeshRender = transform.FindChild("body").GetComponent<SkinnedMeshRenderer>();
        animate = null;
        hitStunColor = HitStunColorVase;
        switchPlanes = VaseSwitchPlanes;
        rotUpdate = spinAround;
        expValue = 3;
        m_weight = 2;
    }
    public void spinAround()
    {
        transform.localEulerAngles += new Vector3(0, (int)dir * Time.deltaTime * spinSpeed, 0);
    }
    private void NullUpdate() { }
    /// <summary>
    /// Moves along both axes; DiagonalCheck turns a rise past height 10 into the vertical leg.
    /// </summary>
    private void VaseDiagonalUpdate()
    {
        angle += (int)dir * hSpeed * Time.deltaTime;
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * Time.deltaTime);
        rotUpdate();
        DiagonalCheck();
    }
    /// <summary>
    /// Height only; the angle stays fixed.
    /// </summary>
    private void VaseVerticalUpdate()
    {
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * Time.deltaTime);
        rotUpdate();
        VerticalCheck();
    }
    /// <summary>
    /// Angle only; HorizontalTimer ends this leg.
    /// </summary>
    private void VaseHorizontalUpdate()
    {
        angle += (int)dir * hSpeed * Time.deltaTime;
        transform.position = Math.anglePosition(angle, transform.position.y);
        rotUpdate();
    }
    private void VaseTriangleUpdate()
    {
        angle += (int)dir * hSpeed * Time.deltaTime;
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * Time.deltaTime);
        rotUpdate();
        TriangleCheck();
    }
    /// <summary>
    /// Ends a horizontal run after 1 s by starting a vertical run, which flips vSpeed, so square
    /// runs alternate up and down.
    /// </summary>
    IEnumerator HorizontalTimer()
    {
        yield return new WaitForSeconds(horizontalTime);
        SwitchToVertical();
    }
    IEnumerator ChangeToVerticalPattern()
    {
        yield return new WaitForSeconds(diagonalTime);
        SwitchToVertical();
    }
    IEnumerator ChangeToDiagonalPattern()
    {
        yield return new WaitForSeconds(verticalTime);
        SwitchToDiagonal();
    }
    /// <summary>
    /// Clamps the height to 9.9 so the check does not fire again next frame, then starts the
    /// vertical leg, which reverses vSpeed so the vase falls.
    /// </summary>
    private void DiagonalCheck()
    {
        if (transform.position.y >= 10f)
        {
            transform.position = new Vector3(transform.position.x, 9.9f, transform.position.z);
            SwitchToVertical();
        }
    }
    /// <summary>
    /// Clamping just inside the limits before reversing keeps the vase from reversing again on the
    /// next frame while still outside.
    /// </summary>
    private void TriangleCheck()
    {
        if (transform.position.y <= 1f)
        {
            transform.position = new Vector3(transform.position.x, 1.1f, transform.position.z);
            vSpeed *= -1;
        }
        if (transform.position.y >= 10f)
        {
            transform.position = new Vector3(transform.position.x, 9.9f, transform.position.z);
            vSpeed *= -1;
        }
    }
    /// <summary>
    /// Saw: the floor starts the next rising diagonal and the ceiling just reverses vSpeed. Square:
    /// both limits start a horizontal run and leave vSpeed's sign alone until the run ends. A
    /// square starting upward goes up to 10, across for 1 s, down to 1, across, then up again.
    /// </summary>
    private void VerticalCheck()
    {
        if (transform.position.y <= 1f)
        {
            transform.position = new Vector3(transform.position.x, 1.1f, transform.position.z);
            if (myPattern == VasePatterns.SAW)
            {
                SwitchToDiagonal();
            }
            else if (myPattern == VasePatterns.SQUARE)
            {
                SwitchToHorizontal();
            }
        }
        if (transform.position.y >= 10f)
        {
            transform.position = new Vector3(transform.position.x, 9.9f, transform.position.z);
            if (myPattern == VasePatterns.SAW)
            {
                vSpeed *= -1;
            }
            else if (myPattern == VasePatterns.SQUARE)
            {
                SwitchToHorizontal();
            }

        }
    }
    /// <summary>
    /// Each switch is ignored while frozen, so myUpdate stays on the freeze handler.
    /// </summary>
    private void SwitchToHorizontal()
    {
        if (!frozen)
        {
            myUpdate = VaseHorizontalUpdate;
            StartCoroutine("HorizontalTimer");
        }
    }
    /// <summary>
    /// This and SwitchToVertical both reverse vSpeed, so each change between these legs flips the
    /// vertical direction.
    /// </summary>
    private void SwitchToDiagonal()
    {
        if (!frozen)
        {
            vSpeed *= -1;
            myUpdate = VaseDiagonalUpdate;
        }

    }
    private void SwitchToVertical()
    {
        if (!frozen)
        {
            vSpeed *= -1;
            myUpdate = VaseVerticalUpdate;
        }
    }
    /// <summary>
    /// Defaults zero health to 6 and zero lives to 4, and scales horizontal speed by 30 and
    /// vertical speed by 10. vSpeed is then forced positive, so an inVSpeed of -0.5 becomes 5 and
    /// the first leg heads upward. The vase stays on NullUpdate until a pattern arrives.
    /// </summary>
    public override void Activate(float inStartHeight, float inAng, Direction inDirection, ColorID inColor, float inLifespan, int inNumLives, int inHealth, float inHSpeed, float inVSpeed)
    {
        myId = EnemyID.VASE;
        myMeshRender = transform.FindChild("body").GetComponent<SkinnedMeshRenderer>();
        myUpdate = NullUpdate;
        if(inHealth == 0)
        {
            inHealth = 6;
        }
        if (inNumLives == 0)
        {
            inNumLives = 4;
        }
        base.Activate(inStartHeight, inAng, inDirection, inColor, inLifespan, inNumLives, inHealth, inHSpeed*30f, inVSpeed*10f);
        rotUpdate = spinAround;
        vSpeed = Mathf.Abs(vSpeed);
    }
    protected override void updateForPing()
    {
        // A vase with no pattern yet stays still. Otherwise this extrapolates both axes by the ping
        // in seconds; DiagonalCheck may then start the vertical leg, and a triangle bounces instead.
        if (myUpdate == NullUpdate)
        {
            return;
        }
        angle += (int)dir * hSpeed * PhotonNetwork.GetPing() * 0.001f;
        transform.position = Math.anglePosition(angle, transform.position.y + vSpeed * PhotonNetwork.GetPing() * 0.001f);
        rotUpdate();
        if (myPattern == VasePatterns.TRIANGLE)
        {
            TriangleCheck();
        }
        else
        {
            DiagonalCheck();
        }
    }
    private void SetRandomDirection()
    {
        // Random.Range with integer bounds excludes the upper bound, so 0 and 1 are equally
        // likely.
        randomDir = Random.Range(0, 2);
        if (randomDir == 0)
        {
            SetDirection(Direction.RIGHT);
        }
        else
        {
            SetDirection(Direction.LEFT);
        }
    }
    private void VaseSwitchPlanes(Node n, ColorID color)
    {
        SwitchPlanes();
    }

    protected override void SetMaterial(ColorID color)
    {
        // Resets the current material's shader to Standard, then replaces the material set chosen
        // by type.
        myMeshRender.material.shader = Shader.Find("Standard");
        if (type == ColorID.BLUE)
        {
            myMeshRender.materials = MaterialManager.instance.vase_b;
        }
        else if (type == ColorID.RED)
        {
            myMeshRender.materials = MaterialManager.instance.vase_r;
        }
    }
    protected override void SetFadeMaterial(ColorID color)
    {
        if (type == ColorID.BLUE)
        {
            myMeshRender.materials = MaterialManager.instance.vaseFade_b;
        }
        else if (type == ColorID.RED)
        {
            myMeshRender.materials = MaterialManager.instance.vaseFade_r;
        }
    }
    void HitStunColorVase()
    {
        ColorFlash();
    }
    /// <summary>
    /// Also callable as a Photon RPC; shows the colour's glow material.
    /// </summary>
    [PunRPC]
    void ColorFlash()
    {
        if (type == ColorID.BLUE)
        {
            myMeshRender.material = MaterialManager.instance.GenericBlue_Glow;
        }
        else if (type == ColorID.RED)
        {
            myMeshRender.material = MaterialManager.instance.GenericRed_Glow;
        }
    }
    private void StartSawPattern()
    {
        myPattern = VasePatterns.SAW;
        myUpdate = VaseDiagonalUpdate;
    }
    private void StartSquarePattern()
    {
        myPattern = VasePatterns.SQUARE;
        myUpdate = VaseVerticalUpdate;
    }
    private void StartTrianglePattern()
    {
        myPattern = VasePatterns.TRIANGLE;
        myUpdate = VaseTriangleUpdate;
    }
    /// <summary>
    /// On the first freeze, cancels the horizontal timer, saves the current leg in tempUpdate and
    /// swaps in FreezeUpdate. Freezing again only restarts frozenState, which extends the freeze
    /// without overwriting tempUpdate.
    /// </summary>
    public override void Freeze()
    {
        Debug.Log("freeze");
        if (!frozen)
        {
            StopCoroutine("HorizontalTimer");
            chainedEffect.SetActive(true);
            tempUpdate = myUpdate;
            myUpdate = FreezeUpdate;
            frozen = true;
            if (animate != null)
            {
                animate.enabled = false;
            }
            StartCoroutine("frozenState");
        }
        else if (frozen)
        {
            StopCoroutine("frozenState");
            StartCoroutine("frozenState");
        }
    }
    /// <summary>
    /// Restores the saved leg, and a horizontal run restarts its timer from zero, so it lasts a
    /// full second after thawing.
    /// </summary>
    public override void ThawOut()
    {
        Debug.Log("thaw");
        chainedEffect.SetActive(false);
        if (animate != null)
        {
            animate.enabled = true;
        }
        frozen = false;
        myUpdate = tempUpdate;
        if (myUpdate == VaseHorizontalUpdate)
        {
            StartCoroutine("HorizontalTimer");
        }
    }
    /// <summary>
    /// Sends the pattern as an int to all clients, including this one, through the enemy
    /// controller.
    /// </summary>
    public void SetPattern(VasePatterns _pattern)
    {
        eController_photonView.RPC("RPCVaseSetPattern", PhotonTargets.All, GetObjectId(), (int)_pattern);
    }
    /// <summary>
    /// Enters the first leg of the pattern: saw and triangle begin diagonally and square begins
    /// vertically. Any other value leaves myUpdate unchanged.
    /// </summary>
    public void OnlineSetPattern(VasePatterns _pattern)
    {
        switch(_pattern)
        {
            case VasePatterns.SAW:
                StartSawPattern();
                break;
            case VasePatterns.SQUARE:
                StartSquarePattern();
                break;
            case VasePatterns.TRIANGLE:
                StartTrianglePattern();
                break;
        }
    }
}
