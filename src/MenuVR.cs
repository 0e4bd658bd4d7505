/*
 * Runs a gaze-driven menu: it shows the saved score once, then wipes all PlayerPrefs. While a
 * dwell timer is running, it fills a radial image. When the timer expires, it raycasts forward and
 * either quits (on "Exit") or stores the hit collider's name as "GameMode" and loads scene 2. The
 * public ProgressWaiting and ProgressDefault start and reset that timer. Pressing Escape twice
 * within 0.3 s also quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuVR : MonoBehaviour {

	Image img;
	private float WaitingTime = 2f;
	AudioSource Audio_bg;
	GameObject[] monsters;
	GameObject obj_CanvasExit;
	uint exitCount = 0;
	int Score;

	void Awake()
	{
		if (PlayerPrefs.HasKey ("Score")) {
			Score = PlayerPrefs.GetInt ("Score");
		}
		// The score is read before DeleteAll, so it appears once. Every saved key, including
		// GameMode, is cleared on each menu load.
		PlayerPrefs.DeleteAll ();
		if (Score > 0) {
			GameObject.Find("Score").GetComponent<Text> ().text = "SCORE : " + Score;
		} else {
			GameObject.Find("Score").GetComponent<Text> ().text = "";
		}
	}

	void Start () {
		monsters = GameObject.FindGameObjectsWithTag ("Monster");
		foreach (GameObject iter_monster in monsters) {
			iter_monster.transform.LookAt (this.transform);
		}
		line = gameObject.GetComponent<LineRenderer> ();
		line.enabled = false;
		img = GameObject.Find ("Canvas_Pr").GetComponent<Image> ();
		img.fillAmount = 0;
		Audio_bg = gameObject.AddComponent<AudioSource> ();
		Audio_bg.clip = Resources.Load ("deep_space") as AudioClip;
		obj_CanvasExit = GameObject.Find ("Canvas Exit");
		GameObject.Find("Exit").transform.Rotate (0, 180, 180);
	}
	private LineRenderer line;
	private bool isProgressStart = false;

	private Ray ray;

	private float waitingEndTime, fark;

	// Update is called once per frame
	void Update () {
		obj_CanvasExit.transform.LookAt (this.transform);
		if (isProgressStart) {
			fark = waitingEndTime - Time.time;
			// With WaitingTime 2 and fark 0.5, fillAmount is 0.75. It reaches 1 as fark reaches 0.
			img.fillAmount = (WaitingTime - fark) / WaitingTime;
			if (fark < 0f) {
				// Resetting first stops the raycast action from repeating on later frames.
				ProgressDefault ();
				ray = new Ray (transform.position, transform.forward);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 100f)) {
					if (hit.collider.name == "Exit")
						Application.Quit ();
					else {
						PlayerPrefs.SetString ("GameMode", hit.collider.name);
						PlayerPrefs.Save ();
						SonrakiSahneyeGec ();
					}
				}
			}
		}
		TwicePressBackButton ();
		if (!Audio_bg.isPlaying)
			Audio_bg.Play ();
	}

	private void SonrakiSahneyeGec()
	{
		Audio_bg.Stop ();
		Application.LoadLevel (2);
	}

	public void ProgressWaiting()
	{
		isProgressStart = true;
		waitingEndTime = Time.time + WaitingTime;
	}

	public void ProgressDefault()
	{
		img.fillAmount = 0f;
		waitingEndTime = 0f;
		isProgressStart = false;
	}


	/// <summary>
	/// The first Escape release schedules a reset after 0.3 s. A second release before then makes
	/// exitCount 2 and quits.
	/// </summary>
	void TwicePressBackButton(){
		if (Input.GetKeyUp (KeyCode.Escape)) {
			exitCount++;
			if (!IsInvoking ("disableDoubleClick"))
				Invoke ("disableDoubleClick", 0.3f);
		}
		if (exitCount == 2) {
			CancelInvoke ("disableDoubleClick");
			Application.Quit ();
		}
	}

	void disableDoubleClick(){
		exitCount = 0;
	}

}
