/*
 * Shows a pulsing wave warning image on every client in the room. The public Start methods send an
 * RPC through the PhotonView, and each receiving client picks the sprite and calls StartTimer.
 * That swaps the per-frame delegate to WarningUpdate until the WarningTimer coroutine clears the
 * alpha and swaps back to NullUpdate after warningTime seconds.
 */
using UnityEngine;
using System.Collections;

public class WaveWarnings : MonoBehaviour 
{
	private float pulseSpeed = 5.0f;
	private float warningTime = 2.4f;
	private float m_trans;
	private float transPulse; 
	private PhotonView m_photonView;

	public UnityEngine.UI.Image text;
	public Sprite BeginningWave;
	public Sprite LastWave;

	private delegate void MyUpdate();
	private MyUpdate _update;
	
	// Use this for initialization
	void Start () 
	{
		m_photonView = GetComponent<PhotonView>();

		_update = NullUpdate;
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		_update();
	}

	void NullUpdate()
	{
	}

	void WarningUpdate()
	{
		m_trans	+= Time.deltaTime * pulseSpeed;
		transPulse = Mathf.Sin(m_trans)/3.0f;

		// The pulse is added to the existing alpha each frame rather than assigned to it.
		text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a + transPulse);
	}

	IEnumerator WarningTimer()
	{
		yield return new WaitForSeconds(warningTime);

		text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);

		_update = NullUpdate;
	}

	void StartTimer()
	{
		m_trans = 0.0f;
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0.0f);
		_update = WarningUpdate;
		StartCoroutine(WarningTimer());
	}

	public void StartBegginingWarning()
	{
		m_photonView.RPC("Begin", PhotonTargets.All);
	}

	[PunRPC]
	void Begin()
	{
		text.sprite = BeginningWave;
		StartTimer();
	}

	public void StartFinalWarning()
	{
		m_photonView.RPC("Final", PhotonTargets.All);
	}

	[PunRPC]
	void Final()
	{
		text.sprite = LastWave;
		StartTimer();
	}
}
