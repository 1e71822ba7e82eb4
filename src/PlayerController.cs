/*
 * Moves the player from axis input, aims toward the mouse, and feeds each frame's aim to the
 * field-of-view mesh until GameOver. After that it holds the player still until Reset returns it
 * to its Start position.
 */
using UnityEngine;


public class PlayerController : MonoBehaviour 
{
	public GameObject fieldOfView;
	public float ViewAngle = 55f;
	[HideInInspector] public Vector2 AimDir;
	private Vector3 startPos;
	private bool gameOver = false;
	private float maxSpeed = .7f;

	
	private void Start()
	{
		startPos = transform.position;
	}


	private void Update()
	{
		if (!gameOver) 
		{
			Vector2 inputDir = new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis ("Vertical"));
			// Normalizing gives the full 0.7 speed for any non-zero input, diagonals included.
			GetComponent<Rigidbody2D>().velocity = inputDir.normalized * maxSpeed;

			AimDir = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position).ToVector2().normalized;
			Debug.DrawRay(transform.position, AimDir);

			fieldOfView.GetComponent<FieldOfView>().GeneratePartialFieldOfViewMesh(transform.position, ViewAngle, AimDir);

			if (Input.GetKeyDown(KeyCode.M)) 
			{
				// This toggles between 0 and 1 only when the volume is already one of those two
				// values.
				AudioListener.volume = 1f - AudioListener.volume;
			}
		} else {
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
	}


	public void GameOver()
	{
		gameOver = true;
	}


	public void Reset()
	{
		transform.position = startPos;
		gameOver = false;
	}
}
