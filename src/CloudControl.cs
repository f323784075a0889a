/*
 * Scrolls each child cloud right by moveSpeed per frame while the game state is Playing, wrapping
 * it to the mirrored left position after it passes half the screen width plus 5.12.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudControl : MonoBehaviour
{
	public float moveSpeed = 0.01f;

	private List<GameObject> cloudList = new List<GameObject>();

	private void Awake()
	{
		for (int i = 0; i < this.transform.childCount; i++)
		{
			cloudList.Add(this.transform.GetChild(i).gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Global.gameState == GameState.Playing)
		{
			for (int i = 0; i < this.transform.childCount; i++)
			{
				Transform cloud = this.transform.GetChild(i);
				float x = cloud.position.x + moveSpeed;
				// With screenWidth 10, x past 10.12 becomes -10.12.
				if (x > Global.screenWidth / 2 + 5.12f)
				{
					x = -(Global.screenWidth / 2 + 5.12f);
				}
				cloud.position = new Vector3(x, cloud.position.y, cloud.position.z);
			}
		}
	}
}
