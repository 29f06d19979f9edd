/*
 * Ties together the required Animation and SpriteRenderer: Play starts a named clip, and
 * SetNextSprite sets the sprite shown.
 */
using UnityEngine;

/// <summary>
/// Plays animations using sprites. Allows for better control than the animation editor.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimator : MonoBehaviour
{
    private SpriteRenderer SpriteRenderer {
        get;
        set;
    }

    private void Awake()
    {
        // SetNextSprite relies on this cached reference; RequireComponent makes sure there is a
        // SpriteRenderer for the cast to find.
        this.SpriteRenderer = this.renderer as SpriteRenderer;
    }

    public void Play(string animationName)
    {
        this.animation.Play(animationName);
    }
    
    public void SetNextSprite(Sprite sprite)
    {
        SpriteRenderer.sprite = sprite;
    }

}
