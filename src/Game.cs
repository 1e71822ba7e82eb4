/*
 * Runs the end of a round and the restart. GameOver and Win freeze every Enemy-tagged object and
 * the Player-tagged object's PlayerController, then show the message object. Win also makes enemy
 * sprites visible and highlights every wall. One second later AllowReset adds a prompt and starts
 * a per-frame poll for Fire1. Restart then stops the wall and polling coroutines by name, resets
 * enemies and player, and hides the message.
 */
using UnityEngine;
using System.Collections;


public class Game : MonoBehaviour
{
	public GameObject gameOverText;


	private void Start()
	{
		gameOverText.SetActive(false);
	}


	public void GameOver()
	{
		HaltAllEnemies();
		StopPlayer();
		gameOverText.GetComponent<GUIText>().text = "www.gamesite.example\n\n\n\n\nYou didn't make it.";
		gameOverText.SetActive(true);
		// The prompt and the click polling start only after this one-second delay, so a click
		// during that second does nothing.
		Invoke("AllowReset", 1f);
	}


	public void Win()
	{
		HaltAllEnemies();
		ShowAllEnemies();
		ShowAllWalls();
		StopPlayer();
		gameOverText.GetComponent<GUIText>().text = "www.gamesite.example\n\n\n\n\nYou made it!";
		gameOverText.SetActive(true);
		Invoke("AllowReset", 1f);
	}


	void AllowReset()
	{
		gameOverText.GetComponent<GUIText>().text += "\nClick to restart.";
		StartCoroutine("ClickToRestart");
	}


	IEnumerator ClickToRestart()
	{
		while(true)
		{
			if (Input.GetButtonDown("Fire1"))
			{
				Restart();
			}
			yield return null;
		}
	}


	/// <summary>
	/// These coroutines were started by string name, which is why they can be stopped by name here.
	/// Once KeepShowingWalls stops, each wall fades back two seconds after its last Highlight.
	/// </summary>
	void Restart()
	{
		StopCoroutine("RevealWalls");
		
		StopCoroutine("ClickToRestart");

		StopCoroutine("KeepShowingWalls");

		ResetEnemies();
		ResetPlayer();
		
		gameOverText.SetActive(false);
	}


	void HaltAllEnemies()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies)
		{
			enemy.GetComponent<Enemy>().GameOver();
		}
	}


	void ShowAllEnemies()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies)
		{
			enemy.GetComponent<SpriteRenderer>().enabled = true;
		}
	}


	IEnumerator KeepShowingWalls ()
	{
		while (true)
		{
			foreach (GameObject wall in GameObject.FindGameObjectsWithTag ("Wall"))
			{
				wall.GetComponent<Wall>().Highlight();
			}
			yield return null;
		}
	}

	
	void ShowAllWalls()
	{
		StartCoroutine("RevealWalls");
	}


	IEnumerator RevealWalls ()
	{
		GameObject[] walls = GameObject.FindGameObjectsWithTag ("Wall");
		foreach (GameObject wall in walls) {
			wall.GetComponent<Wall>().Highlight();
			yield return null;
		}
		StartCoroutine ("KeepShowingWalls");
	}


	void StopPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<PlayerController>().GameOver();
	}


	void ResetEnemies()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

		foreach (GameObject enemy in enemies)
		{
			enemy.GetComponent<Enemy>().Reset();
		}
	}


	void ResetPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<PlayerController>().Reset();
	}
}
