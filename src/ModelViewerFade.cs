/*
 * Runs a spinning character preview for one team colour. When a player's pick changes, it fades
 * the shown model's materials to transparent and swaps which model object is active. It then fades
 * the new model in, plays a smoke burst and gives it its final materials. Update calls whichever
 * step the fadeUpdate delegate holds, so the class works as a small state machine: None only
 * spins, AdjustModelViewer moves it to FadeOut, FadeOut hands over to FadeIn, and FadeIn returns
 * to None. The steps share current, flex, curMaterial and targetMaterial, which AdjustModelViewer
 * sets before the fades read them.
 */
using UnityEngine;

public class ModelViewerFade : MonoBehaviour {
    /// <summary>
    /// Chooses the team: RED spins at a positive rate and BLUE at a negative one; any other value
    /// leaves flex unset and rotate at zero.
    /// </summary>
    public ColorID myColor;
    private PlayerSelect playerType;
    public GameObject model;
    /// <summary>
    /// Animation on the model being shown or faded in. Its game object is activated when fading out
    /// ends, and its Burst clip plays when fading in ends.
    /// </summary>
    private Animation flex;
    private Animation oldFlex;
    public Animation kseth;
    public Animation ndoul;
    public Animation zolwani;
    public Animation unchained;
    public Animation xernok;
    public ParticleSystem smokeEffect;

    public SkinnedMeshRenderer xernokMesh;
    public SkinnedMeshRenderer unchainedMesh;
    /// <summary>
    /// Both material setters index entries 0 to 2, so this needs at least three renderers.
    /// </summary>
    public SkinnedMeshRenderer[] zolwaniMesh;

    public SkinnedMeshRenderer ndoulMesh_wing1;
    public SkinnedMeshRenderer ndoulMesh_wing2;
    public SkinnedMeshRenderer ndoulMesh_sash;
    public SkinnedMeshRenderer ndoulMesh_body;

    public SkinnedMeshRenderer ksethMesh_wing1;
    public SkinnedMeshRenderer ksethMesh_wing2;
    public SkinnedMeshRenderer ksethMesh_sash;
    public SkinnedMeshRenderer ksethMesh_body;


    public Material NDoul_red;
    public Material NDoul_wing_red;
    public Material NDoul_sash_red;
    public Material NDoul_blue;
    public Material NDoul_wing_blue;
    public Material NDoul_sash_blue;

    public Material KSeth_red;
    public Material KSeth_wing_red;
    public Material KSeth_sash_red;
    public Material KSeth_blue;
    public Material KSeth_wing_blue;
    public Material KSeth_sash_blue;
    
    public Material Unchained_red;
    public Material Unchained_blue;

    public Material Xernok_red;
    public Material Xernok_blue;

    public Material Zolwani_red;
    public Material Zolwani_blue;

    public Material trueNDoul_red;
    public Material trueNDoul_wing_red;
    public Material trueNDoul_sash_red;
    public Material trueNDoul_blue;
    public Material trueNDoul_wing_blue;
    public Material trueNDoul_sash_blue;

    public Material trueKSeth_red;
    public Material trueKSeth_wing_red;
    public Material trueKSeth_sash_red;
    public Material trueKSeth_blue;
    public Material trueKSeth_wing_blue;
    public Material trueKSeth_sash_blue;

    public Material trueUnchained_red;
    public Material trueUnchained_blue;

    public Material trueXernok_red;
    public Material trueXernok_blue;

    public Material trueZolwani_red;
    public Material trueZolwani_blue;

    /// <summary>
    /// Materials of the model on show, which FadeOut moves toward fadedOut. Only the last entry is
    /// tested to decide that the fade is done.
    /// </summary>
    Material[] curMaterial;
    Material[] trueMaterial;
    /// <summary>
    /// Materials of the incoming model, which FadeIn moves toward fadeIn. Awake makes this the same
    /// array as curMaterial, so until the first fade-in ends both fields refer to one array.
    /// </summary>
    Material[] targetMaterial;

    /// <summary>
    /// Both colours are white and differ only in alpha. Awake and fadeOutAll keep RGB at 1, so the
    /// Vector4 distance that MoveTowards covers is just the alpha gap.
    /// </summary>
    Color fadedOut = new Color(1f, 1f, 1f, 0f);
    Color fadeIn = new Color(1f, 1f, 1f, 0.7f);

    /// <summary>
    /// Alpha units per second. Fading out from 0.7 to 0 at 1.5 takes about 0.47 s, and fading in
    /// from 0 to 0.7 at 0.5 takes 1.4 s.
    /// </summary>
    const float fadeOutSpeed = 1.5f;
    const float fadeInSpeed = 0.5f;
    /// <summary>
    /// Degrees per second about the up axis; Awake gives it a sign by team.
    /// </summary>
    const float rotateSpeed = 35f;
    float rotate;

    /// <summary>
    /// Picks which model's renderers SetFadeMaterial and SetTrueMaterial act on.
    /// </summary>
    enum Mesh { Kseth, Ndoul, Zolwani, Unchained, Xernok }
    Mesh current;

    /// <summary>
    /// Sets every fade material's starting alpha, then picks the starting model by team and gives
    /// it its fade materials. True materials are not applied here, so that model stays at the
    /// fadeIn alpha until the first change completes.
    /// </summary>
    public void Awake() {
        NDoul_red.color = fadeIn;
        NDoul_wing_red.color = fadeIn;
        NDoul_sash_red.color = fadeIn;

        KSeth_blue.color = fadeIn;
        KSeth_wing_blue.color = fadeIn;
        KSeth_sash_blue.color = fadeIn;
        NDoul_blue.color = fadedOut;
        NDoul_wing_blue.color = fadedOut;
        NDoul_sash_blue.color = fadedOut;
        KSeth_red.color = fadeIn;
        KSeth_wing_red.color = fadedOut;
        KSeth_sash_red.color = fadedOut;

        Unchained_red.color = fadedOut;
        Unchained_blue.color = fadedOut;

        Xernok_red.color = fadedOut;
        Xernok_blue.color = fadedOut;

        Zolwani_red.color = fadedOut;
        Zolwani_blue.color = fadedOut;

        // Three slots match the body, sash and wing materials of the starting models.
        // targetMaterial shares this array, so the entries filled below are seen through both
        // fields.
        curMaterial = new Material[3];
        targetMaterial = curMaterial;
        if(myColor == ColorID.RED) {
            current = Mesh.Ndoul;
            SetFadeMaterial(current);
            curMaterial[0] = NDoul_red;
            curMaterial[1] = NDoul_sash_red;
            curMaterial[2] = NDoul_wing_red;
            flex = ndoul;
            rotate = rotateSpeed;
        } else if (myColor == ColorID.BLUE) {
            current = Mesh.Kseth;
            SetFadeMaterial(current);
            curMaterial[0] = KSeth_blue;
            curMaterial[1] = KSeth_sash_blue;
            curMaterial[2] = KSeth_wing_blue;
            flex = kseth;
            rotate = -rotateSpeed;
        }

        // Update calls the delegate without a null check, so it must be set before the first
        // frame.
        fadeUpdate = None;
    }

    /// <summary>
    /// Per-frame step. Each method assigned to it also spins the model, so rotation carries on
    /// during a change.
    /// </summary>
    delegate void FadeUpdate();
    FadeUpdate fadeUpdate;

    void Update() {
        fadeUpdate();
    }

    void None() {
        model.transform.Rotate(Vector3.up, rotate * Time.deltaTime);
    }

    /// <summary>
    /// Moves each target colour one frame's step toward fadeIn. MoveTowards lands exactly on the
    /// target once it is within reach, so the exact Equals test on the last entry does become true.
    /// </summary>
    void FadeIn() {
        for(int i = 0; i < targetMaterial.Length; i++) {
            targetMaterial[i].color = Vector4.MoveTowards(targetMaterial[i].color, fadeIn, Time.deltaTime * fadeInSpeed);
        }

        if (targetMaterial[targetMaterial.Length - 1].color.Equals(fadeIn)) {
            // Copies into a fresh array so curMaterial stops sharing storage with targetMaterial,
            // which AdjustModelViewer replaces. Forcing every colour to fadeIn also snaps any
            // entry that had not quite arrived.
            curMaterial = new Material[targetMaterial.Length];
            for(int i = 0; i < targetMaterial.Length; i++) {
                curMaterial[i] = targetMaterial[i];
                targetMaterial[i].color = fadeIn;
            }

            // Burst plays at 0.7 speed alongside the smoke. Then the delegate goes back to
            // spinning only, and the renderers switch to the true materials for current.
            smokeEffect.Play();
            flex["Burst"].speed = 0.7f;
            flex.Play("Burst");

            fadeUpdate = None;
            SetTrueMaterial(current);
        }

        model.transform.Rotate(Vector3.up, rotate * Time.deltaTime);
    }

    void FadeOut() {
        // Same stepping as FadeIn but toward zero alpha at the faster fadeOutSpeed, using the
        // outgoing model's materials.
        for (int i = 0; i < curMaterial.Length; i++) {
            curMaterial[i].color = Vector4.MoveTowards(curMaterial[i].color, fadedOut, Time.deltaTime * fadeOutSpeed);
        }
        
        if (curMaterial[curMaterial.Length - 1].color.Equals(fadedOut)) {
                // fadeOutAll hides all five models, so flex must be activated after it. flex
                // already points to the new pick, so only that model reappears, at zero alpha, for
                // FadeIn to bring up.
                fadeOutAll();
                flex.gameObject.SetActive(true);
                fadeUpdate = FadeIn;
            }

        model.transform.Rotate(Vector3.up, rotate * Time.deltaTime);
    }

    /// <summary>
    /// Gives one model's renderers the team's final materials. For Ndoul and Kseth, one wing
    /// material covers both wing renderers. Called when a fade-in finishes.
    /// </summary>
    void SetTrueMaterial(Mesh meshName) {
        if(myColor == ColorID.RED) {
            switch(meshName) {
                case Mesh.Kseth:
                    ksethMesh_body.material = trueKSeth_red;
                    ksethMesh_sash.material = trueKSeth_sash_red;
                    ksethMesh_wing1.material = trueKSeth_wing_red;
                    ksethMesh_wing2.material = trueKSeth_wing_red;
                    break;
                case Mesh.Ndoul:
                    ndoulMesh_body.material = trueNDoul_red;
                    ndoulMesh_sash.material = trueNDoul_sash_red;
                    ndoulMesh_wing1.material = trueNDoul_wing_red;
                    ndoulMesh_wing2.material = trueNDoul_wing_red;
                    break;
                case Mesh.Unchained:
                    unchainedMesh.material = trueUnchained_red;
                    break;
                case Mesh.Xernok:
                    xernokMesh.material = trueXernok_red;
                    break;
                case Mesh.Zolwani:
                    zolwaniMesh[0].material = trueZolwani_red;
                    zolwaniMesh[1].material = trueZolwani_red;
                    zolwaniMesh[2].material = trueZolwani_red;
                    break;
            }
        } else if (myColor == ColorID.BLUE) {
            switch (meshName) {
                case Mesh.Kseth:
                    ksethMesh_body.material = trueKSeth_blue;
                    ksethMesh_sash.material = trueKSeth_sash_blue;
                    ksethMesh_wing1.material = trueKSeth_wing_blue;
                    ksethMesh_wing2.material = trueKSeth_wing_blue;
                    break;
                case Mesh.Ndoul:
                    ndoulMesh_body.material = trueNDoul_blue;
                    ndoulMesh_sash.material = trueNDoul_sash_blue;
                    ndoulMesh_wing1.material = trueNDoul_wing_blue;
                    ndoulMesh_wing2.material = trueNDoul_wing_blue;
                    break;
                case Mesh.Unchained:
                    unchainedMesh.material = trueUnchained_blue;
                    break;
                case Mesh.Xernok:
                    xernokMesh.material = trueXernok_blue;
                    break;
                case Mesh.Zolwani:
                    zolwaniMesh[0].material = trueZolwani_blue;
                    zolwaniMesh[1].material = trueZolwani_blue;
                    zolwaniMesh[2].material = trueZolwani_blue;
                    break;
            }
        }
    }

    /// <summary>
    /// Counterpart of SetTrueMaterial that uses the fade materials whose colours the fade steps
    /// animate. Awake calls it for the starting model and AdjustModelViewer for the outgoing one.
    /// </summary>
    void SetFadeMaterial(Mesh meshName) {
        if(myColor == ColorID.RED) {
            switch (meshName) {
                case Mesh.Kseth:
                    ksethMesh_body.material = KSeth_red;
                    ksethMesh_sash.material = KSeth_sash_red;
                    ksethMesh_wing1.material = KSeth_wing_red;
                    ksethMesh_wing2.material = KSeth_wing_red;
                    break;
                case Mesh.Ndoul:
                    ndoulMesh_body.material = NDoul_red;
                    ndoulMesh_sash.material = NDoul_sash_red;
                    ndoulMesh_wing1.material = NDoul_wing_red;
                    ndoulMesh_wing2.material = NDoul_wing_red;
                    break;
                case Mesh.Unchained:
                    unchainedMesh.material = Unchained_red;
                    break;
                case Mesh.Xernok:
                    xernokMesh.material = Xernok_red;
                    break;
                case Mesh.Zolwani:
                    zolwaniMesh[0].material = Zolwani_red;
                    zolwaniMesh[1].material = Zolwani_red;
                    zolwaniMesh[2].material = Zolwani_red;
                    break;
            }
        } else if (myColor == ColorID.BLUE) {
            switch (meshName) {
                case Mesh.Kseth:
                    ksethMesh_body.material = KSeth_blue;
                    ksethMesh_sash.material = KSeth_sash_blue;
                    ksethMesh_wing1.material = KSeth_wing_blue;
                    ksethMesh_wing2.material = KSeth_wing_blue;
                    break;
                case Mesh.Ndoul:
                    ndoulMesh_body.material = NDoul_blue;
                    ndoulMesh_sash.material = NDoul_sash_blue;
                    ndoulMesh_wing1.material = NDoul_wing_blue;
                    ndoulMesh_wing2.material = NDoul_wing_blue;
                    break;
                case Mesh.Unchained:
                    unchainedMesh.material = Unchained_blue;
                    break;
                case Mesh.Xernok:
                    xernokMesh.material = Xernok_blue;
                    break;
                case Mesh.Zolwani:
                    zolwaniMesh[0].material = Zolwani_blue;
                    zolwaniMesh[1].material = Zolwani_blue;
                    zolwaniMesh[2].material = Zolwani_blue;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets every fade material of this team to transparent, so the incoming model starts from zero
    /// alpha wherever it was left. Then it deactivates all five model objects.
    /// </summary>
    void fadeOutAll() {
        if (myColor == ColorID.RED) {
            NDoul_red.color = fadedOut;
            NDoul_wing_red.color = fadedOut;
            NDoul_sash_red.color = fadedOut;

            KSeth_red.color = fadedOut;
            KSeth_wing_red.color = fadedOut;
            KSeth_sash_red.color = fadedOut;

            Unchained_red.color = fadedOut;

            Xernok_red.color = fadedOut;

            Zolwani_red.color = fadedOut;
        } else if (myColor == ColorID.BLUE) {
            NDoul_blue.color = fadedOut;
            NDoul_wing_blue.color = fadedOut;
            NDoul_sash_blue.color = fadedOut;

            KSeth_blue.color = fadedOut;
            KSeth_wing_blue.color = fadedOut;
            KSeth_sash_blue.color = fadedOut;

            Unchained_blue.color = fadedOut;

            Xernok_blue.color = fadedOut;

            Zolwani_blue.color = fadedOut;
        }

        ndoul.gameObject.SetActive(false);
        kseth.gameObject.SetActive(false);
        zolwani.gameObject.SetActive(false);
        unchained.gameObject.SetActive(false);
        xernok.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marked for Photon RPC calls; starts a model change. It switches Update to FadeOut and puts
    /// the shown model back on its fade materials, which must happen before current is reassigned
    /// below.
    /// </summary>
    [PunRPC]
    public void AdjustModelViewer() {
        fadeUpdate = FadeOut;
        SetFadeMaterial(current);

        oldFlex = flex;
        if (myColor == ColorID.RED) {
            // RED follows player one's pick and BLUE player two's. Each case sets the new model's
            // materials, enum value and animation, and single-material models get a one-entry
            // targetMaterial.
            playerType = GameplayController.instance.GetP1Type();
            switch(playerType) {
                case PlayerSelect.Chain:
                    targetMaterial = new Material[1];
                    targetMaterial[0] = Unchained_red;
                    current = Mesh.Unchained;
                    flex = unchained;
                    break;

                case PlayerSelect.Croc:
                    targetMaterial = new Material[1];
                    targetMaterial[0] = Zolwani_red;
                    current = Mesh.Zolwani;
                    flex = zolwani;
                    break;

                case PlayerSelect.Kseth:
                    targetMaterial = new Material[3];
                    targetMaterial[0] = KSeth_red;
                    targetMaterial[1] = KSeth_sash_red;
                    targetMaterial[2] = KSeth_wing_red;
                    current = Mesh.Kseth;
                    flex = kseth;
                    break;

                case PlayerSelect.Mech:
                    targetMaterial = new Material[1];
                    targetMaterial[0] = Xernok_red;
                    current = Mesh.Xernok;
                    flex = xernok;
                    break;

                case PlayerSelect.Ndoul:
                    targetMaterial = new Material[3];
                    targetMaterial[0] = NDoul_red;
                    targetMaterial[1] = NDoul_sash_red;
                    targetMaterial[2] = NDoul_wing_red;
                    current = Mesh.Ndoul;
                    flex = ndoul;
                    break;

                // Rand leaves targetMaterial, current and flex as they were, so the same model
                // fades out and back in.
                case PlayerSelect.Rand:
                    break;
            }
        } else if (myColor == ColorID.BLUE) {
            playerType = GameplayController.instance.GetP2Type();
            switch (playerType) {
                case PlayerSelect.Chain:
                    targetMaterial = new Material[1];
                    targetMaterial[0] = Unchained_blue;
                    current = Mesh.Unchained;
                    flex = unchained;
                    break;

                case PlayerSelect.Croc:
                    targetMaterial = new Material[1];
                    targetMaterial[0] = Zolwani_blue;
                    current = Mesh.Zolwani;
                    flex = zolwani;
                    break;

                case PlayerSelect.Kseth:
                    targetMaterial = new Material[3];
                    targetMaterial[0] = KSeth_blue;
                    targetMaterial[1] = KSeth_sash_blue;
                    targetMaterial[2] = KSeth_wing_blue;
                    current = Mesh.Kseth;
                    flex = kseth;
                    break;

                case PlayerSelect.Mech:
                    targetMaterial = new Material[1];
                    targetMaterial[0] = Xernok_blue;
                    current = Mesh.Xernok;
                    flex = xernok;
                    break;

                case PlayerSelect.Ndoul:
                    targetMaterial = new Material[3];
                    targetMaterial[0] = NDoul_blue;
                    targetMaterial[1] = NDoul_sash_blue;
                    targetMaterial[2] = NDoul_wing_blue;
                    current = Mesh.Ndoul;
                    flex = ndoul;
                    break;

                case PlayerSelect.Rand:
                    break;
            }
        }
        
    }
}
