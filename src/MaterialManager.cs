/*
 * Holds scene-assigned materials and textures, mostly in red and blue pairs, and makes them
 * reachable through a lazily found static instance. The only logic is that lookup. Every field is
 * public, so Unity serializes it and shows it in the Inspector. Callers read the fields through
 * instance.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
    /// <summary>
    /// Cache for the scene component. It stays null until instance is first read.
    /// </summary>
    private static MaterialManager _instance;
    public static MaterialManager instance {
        get {
            // Unity overrides == for destroyed objects, so the search also runs again once the
            // cached component is destroyed. If no active MaterialManager exists, FindObjectOfType
            // yields null and the search repeats on every read.
            if (_instance == null) {
                _instance = GameObject.FindObjectOfType<MaterialManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Single materials come in blue/red pairs, and the _Trans and _Glow groups below keep the same
    /// pairing.
    /// </summary>
    public Material GenericBlue;
    public Material GenericRed;

    public Material GenericBlue_Trans;
    public Material GenericRed_Trans;

    public Material GenericBlue_Glow;
    public Material GenericRed_Glow;
    public Material Blue_Glow_rim;
    public Material Red_Glow_rim;

    public Texture LampRed;
    public Texture LampBlue;
    /// <summary>
    /// Arrays from here down are paired by the _r and _b suffix, often with a matching Fade pair.
    /// Nothing in this class ties paired arrays to the same length or guarantees they are assigned.
    /// </summary>
    public  Material[] lamp_r;
    public Material[] lamp_b;
    public Material[] lampFade_r;
    public Material[] lampFade_b;
    
    public Texture GolerRed;
    public Texture GolerBlue;
    public Material GolerFistRed;
    public Material GolerFistBlue;
    public Material[] goler_r;
    public Material[] goler_b;
    public Material[] fist_r;
    public Material[] fist_b;
    public Material[] golerFade_r;
    public Material[] golerFade_b;

    public Texture CloudGolerRed;
    public Texture CloudGolerBlue;
    public Material CloudGolerFistRed;
    public Material CloudGolerFistBlue;
    public Material[] cloud_r;
    public Material[] cloud_b;
    public Material[] cloudFade_r;
    public Material[] cloudFade_b;

    public Texture GobblerRed;
    public Texture GobblerBlue;
    public Material[] gobbler_r;
    public Material[] gobbler_b;
    public Material[] gobblerFade_r;
    public Material[] gobblerFade_b;

    public Texture HeadRed;
    public Texture HeadBlue;
    public Material[] head_r;
    public Material[] head_b;
    public Material[] headFade_r;
    public Material[] headFade_b;

    public Texture SwordDjinnRed;
    public Texture SwordDjinnBlue;
    public Material[] sword_r;
    public Material[] sword_b;
    public Material[] swordFade_r;
    public Material[] swordFade_b;

    /// <summary>
    /// Only one texture is declared for the vase, yet its material arrays still come in _r/_b and
    /// fade pairs.
    /// </summary>
    public Texture VasePurple;
    public Material[] vase_r;
    public Material[] vase_b;
    public Material[] vaseFade_r;
    public Material[] vaseFade_b;

    public Material m_RedProjTrail1;
    public Material m_BlueProjTrail1;
    public Material m_RedProjTrail2;
    public Material m_BlueProjTrail2;

    public Texture KSethBodyBlue;
    public Texture KSethRobeBlue;
    public Texture KSethWingsBlue;
    public Texture KSethBodyRed;
    public Texture KSethRobeRed;
    public Texture KSethWingsRed;

    /// <summary>
    /// These arrays sit beside single wing materials, so the wings are not indexed like body and
    /// towel.
    /// </summary>
    public Material[] ksethBody_r;
    public Material[] ksethTowel_r;
    public Material ksethWings_r;
    public Material[] ksethBody_b;
    public Material[] ksethTowel_b;
    public Material ksethWings_b;
    public Material KsethBurst_r;
    public Material KsethBurst_b;

    public Texture NDoulBodyBlue;
    public Texture NDoulRobeBlue;
    public Texture NDoulWingsBlue;
    public Texture NDoulBodyRed;
    public Texture NDoulRobeRed;
    public Texture NDoulWingsRed;

    public Material[] ndoulBody_r;
    public Material[] ndoulTowel_r;
    public Material ndoulWings_r;
    public Material[] ndoulBody_b;
    public Material[] ndoulTowel_b;
    public Material ndoulWings_b;

    public Material NdoulBurst_r;
    public Material NdouBurst_b;

    public Texture ZolwaniBodyBlue;
    public Texture ZolwaniBodyRed;
    public Material[] zolwaniBody_r;
    public Material[] zolwaniBody_b;
    public Material[] unchainedBody_r;
    public Material[] unchainedBody_b;


    /// <summary>
    /// No texture fields precede this group; it holds only body and projectile material arrays.
    /// </summary>
    public Material[] xernokBody_r;
    public Material[] xernokBody_b;
    public Material[] xernokProj_r;
    public Material[] xernokProj_b;
}
