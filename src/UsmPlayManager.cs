using UnityEngine;

/// <summary>
/// Turns the movie controller back on whenever its player is still playing but the component was
/// disabled.
/// </summary>
public class UsmPlayManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
    
	}

	// Update is called once per frame
	void Update () {
    
    if(gameObject.GetComponent<CriManaMovieController>() != null) {
      if(gameObject.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing && gameObject.GetComponent<CriManaMovieController>().enabled == false) {
        gameObject.GetComponent<CriManaMovieController>().enabled = true;
      }
    }

	}

}
