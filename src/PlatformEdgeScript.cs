/*
 * Sets the sprite of a platform edge piece and shifts it by the matching xTransform offset. When
 * enabled without a sprite, it waits 0.1 seconds and loads the default unless a sprite was set
 * meanwhile.
 */
using UnityEngine;
using System.Collections;

public class PlatformEdgeScript : MonoBehaviour 
{
	public bool left = true;

	public Sprite[] Sprites = new Sprite[5];
	private int spriteVersion;

	public SpriteRenderer spriteRenderer;

	public Transform SpriteTransform;
	
	private float[] xTransform = new float[5]{0f,-1f,-0.95f,0.48f,1.39f};

	void OnEnable () 
	{
		if(spriteRenderer.sprite == null)
		{
			StartCoroutine(LoadDefaultCoroutine());
		}
	}

	private IEnumerator LoadDefaultCoroutine()
	{
		yield return new WaitForSeconds(0.1f);
		if(spriteRenderer.sprite == null)
		{
			LoadDefaultSprite();
		}
	}

	public void LoadDefaultSprite()
	{
		spriteRenderer.sprite= Sprites[0];
		SpriteTransform.localPosition = Vector3.zero;
	}

	public int LoadRandomSprite(int PlatformLength)
	{
		int rand;
		// Over 4 tiles on a left edge allows indices 0 to 4, over 2 allows 0 to 3, and anything
		// shorter allows 0 to 2.
		if(PlatformLength > 4 && left)
		{
			rand = Random.Range(0,5);
		}
		else if(PlatformLength > 2)
		{
			rand = Random.Range(0,4);
		}
		else
		{
			rand = Random.Range(0,3);
		}
		spriteRenderer.sprite = Sprites[rand];

		if(left)
		{
			SpriteTransform.localPosition =  new Vector3(xTransform[rand],0,-.25f);
		}
		else
		{
			SpriteTransform.localPosition =  new Vector3(xTransform[rand]+0.05f,0,-.25f);
		}

		// Index 4 reports one covered middle tile, and indices 0 to 3 report none; the spawner
		// skips that many middles.
		switch (rand) {
		case 5:
				return 2;
		case 4:
				return 1;
		default:
				return 0;
		}


	}
}
