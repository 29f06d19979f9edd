// A hat worn by a fighter: an enemy's ribbon hat or brawler crown, or the hero's artifact hat.
using UnityEngine;

public class Hat : MonoBehaviour
{
	public SpriteRenderer m_Renderer;
	public Sprite[] m_Sprites;

	public void SetHat(Character owner, string type)
	{
		m_Renderer.sprite = System.Array.Find(m_Sprites, sprite => sprite.name == type);
		transform.parent = owner.ThisTransform;
		transform.localPosition = Vector3.zero;
	}

	public void Destroy()
	{
		ItemPool.Destroy(gameObject);
	}
}
