/*
 * Colours a wall sprite and orders its corners. Highlight sets the highlight colour, and two
 * seconds after the latest call a gradual fade back to the starting colour begins; touching the
 * player re-highlights the wall on every physics step. OrderCorners sorts the corners clockwise as
 * seen from an origin and flags the first and last corner, at most once per frame, because a
 * coroutine clears the flag at the end of each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Wall : MonoBehaviour 
{
	public List<GameObject> wallCorners;
	public Color highlightedColour;
	[HideInInspector] public bool HasOrderedCornersThisFrame = false;
	private Color startColour;


	private void Awake()
	{
		StartCoroutine ("ResetCornersFlag");
		startColour = GetComponent<SpriteRenderer>().color;
	}


	IEnumerator ResetCornersFlag()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame ();
			HasOrderedCornersThisFrame = false;
		}
	}


	public void Highlight()
	{
		// Stopping the fade and cancelling the pending reset first means repeated calls keep the
		// wall highlighted and restart the two-second wait.
		StopCoroutine ("FadeColour");
		CancelInvoke ("ResetColour");
		GetComponent<SpriteRenderer>().color = highlightedColour;
		Invoke ("ResetColour", 2.0f);
	}


	void OnCollisionStay2D(Collision2D other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Highlight();
		}
	}


	void ResetColour()
	{
		StartCoroutine ("FadeColour");
	}


	IEnumerator FadeColour()
	{
		while(GetComponent<SpriteRenderer>().color != startColour)
		{
			// Each frame closes a fraction deltaTime*0.5 of the remaining difference, for example
			// about 0.8% at 60 fps, so the fade slows as it nears startColour.
			GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, startColour, Time.deltaTime * 0.5f);
			yield return null;
		}
	}


	public void OrderCorners(Vector3 origin)
	{
		// Don't reorder unnecessary walls.
		if (!HasOrderedCornersThisFrame)
		{
			// We reset the first and last corners.
			for (int i = 0; i < wallCorners.Count; i++)
			{
				wallCorners[i].GetComponent<WallCorner>().IsFirstCorner = false;
				wallCorners[i].GetComponent<WallCorner>().IsLastCorner = false;
			}

			// We order all corners from this wall based on their angle from the camera angle.
			if (wallCorners.Count > 0)
			{
				// The start direction is the vector from the wall's position to origin, turned 90
				// degrees clockwise.
				wallCorners = Maths.ReorderPointsAccordingToAngle(wallCorners, origin, (origin.ToVector2() - transform.position.ToVector2()).ClockwisePerpendicular());

				// We set the first and last corners of this wall.
				wallCorners[0].GetComponent<WallCorner>().IsFirstCorner = true;
				wallCorners[wallCorners.Count - 1].GetComponent<WallCorner>().IsLastCorner = true;

				// We describe this wall as having been looped.
				HasOrderedCornersThisFrame = true;
			}
		}
	}


	void DrawDebugInfo(Vector3 origin)
	{
		for (int i = 0; i < wallCorners.Count; i++)
		{
			GameObject wallNumberText = GameObject.FindGameObjectWithTag("LineNumberPool").GetComponent<ObjectPooler>().GetPooledObject();
			wallNumberText.GetComponent<GUIText>().text = i + " " + 
				string.Format("{0:f0}",Maths.Angle(Vector2.right, wallCorners[i].transform.position - origin)) + " ";
			
			wallNumberText.GetComponent<GUIText>().color = Color.white;
			wallNumberText.GetComponent<GUIText>().alignment = TextAlignment.Right;
			wallNumberText.GetComponent<GUIText>().anchor = TextAnchor.UpperLeft;
			// GUIText is positioned in viewport coordinates, so the corner's world position is
			// converted first.
			wallNumberText.transform.position = Camera.main.WorldToViewportPoint(wallCorners[i].transform.position);
			wallNumberText.SetActive(true);
		}
	}
}
