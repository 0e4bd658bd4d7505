using UnityEngine;

public class Laser_Sil : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Needs a non-trigger collider and a Rigidbody involved to be called.
	/// </summary>
	void OnCollisionEnter(Collision coll)
	{
		Debug.Log ("Deydi");
	}

}
