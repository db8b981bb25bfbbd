/*
 * Tiles its own sprite in a grid around its position at start-up. When x and y are both 0 nothing
 * happens; otherwise a template object copying the sprite and sorting order is cloned at every
 * offset from -x to x and -y to y sprite widths, each clone parented to this object, and this
 * renderer is then disabled.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour {
	SpriteRenderer sprite;
	public int x;
	public int y;

	void Awake () {
		if (x == 0 && y == 0) {
			return;
		}

		sprite = GetComponent<SpriteRenderer>();
		// Dividing bounds by local scale gives the step between tiles: bounds width 4 with
		// localScale.x 2 makes a step of 2.
		Vector2 size = new Vector2(sprite.bounds.size.x / transform.localScale.x, sprite.bounds.size.y / transform.localScale.y);

		GameObject template = new GameObject();
		SpriteRenderer sr = template.AddComponent<SpriteRenderer>();

		template.transform.position = transform.position;
		sr.sprite = sprite.sprite;
		sr.sortingOrder = sprite.sortingOrder;
		
		GameObject obj;
		// Each (i, j) places the tile at (+i, +j) and, when i or j is above zero, the mirrored
		// tiles as well, so x = 1, y = 1 gives (2·1+1)·(2·1+1) = 9 clones.
		for(int i = 0; i<=x; i++) {
			for(int j = 0; j<=y; j++) {
				obj = Instantiate(template);
				obj.transform.position = transform.position + new Vector3(size.x * i, size.y * j, 0);
				obj.transform.parent = transform;
				sr = obj.GetComponent<SpriteRenderer>();
				sr.sortingOrder = sprite.sortingOrder;
				if(i>0 && j>0) {
					obj = Instantiate(template);
					obj.transform.position = transform.position + new Vector3(-1 * size.x * i, -1 * size.y * j, 0);
					obj.transform.parent = transform;
					sr = obj.GetComponent<SpriteRenderer>();
					sr.sortingOrder = sprite.sortingOrder;
				}
				if(i>0) {
					obj = Instantiate(template);
					obj.transform.position = transform.position + new Vector3(-1 * size.x * i, size.y * j, 0);
					obj.transform.parent = transform;
					sr = obj.GetComponent<SpriteRenderer>();
					sr.sortingOrder = sprite.sortingOrder;
				}
				if(j>0) {
					obj = Instantiate(template);
					obj.transform.position = transform.position + new Vector3(size.x * i, -1 * size.y * j, 0);
					obj.transform.parent = transform;
					sr = obj.GetComponent<SpriteRenderer>();
					sr.sortingOrder = sprite.sortingOrder;
				}
			}
		}

		template.transform.parent = transform;
		sprite.enabled = false;
	}
}
