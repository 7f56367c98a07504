/*
 * Shows one sprite from Sprites chosen by SpriteIndex, checking it every frame, including in edit
 * mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwapper : MonoBehaviour
{
    public float DefaultSpriteIndex;
    /// <summary>
    /// Float, so it can be animated; the cast in Update truncates, for example 2.7 selects index 2.
    /// </summary>
    public float SpriteIndex;

    public Sprite[] Sprites;

    private SpriteRenderer cachedRenderer;

    /// <summary>
    /// Index last shown; stays -1 until a valid index is applied.
    /// </summary>
    public int CurrentIndex = -1;

    public void RestoreOriginalSprite()
    {
        Reset();
    }

    public void Reset()
    {
        SpriteIndex = DefaultSpriteIndex;
    }

    public bool HasSprite(Sprite sprite)
    {
        // Array.Find returns null when no element matches.
        return Array.Find(Sprites, x => x == sprite) != null;
    }

    /// <summary>
    /// Equal only when both arrays have the same length and the same sprite at every position.
    /// </summary>
    public bool Equal(SpriteSwapper other)
    {
        if (other.Sprites.Length != Sprites.Length)
        {
            return false;
        }

        for (int i = 0; i < other.Sprites.Length; i++)
        {
            if (other.Sprites[i] != Sprites[i])
            {
                return false;
            }
        }

        return true;
    }

    void SetSprite(int index)
    {
        // Out-of-range indices are ignored, keeping the previous sprite and CurrentIndex.
        if (index >= 0 && index < Sprites.Length)
        {
            CurrentIndex = index;
            cachedRenderer.sprite = Sprites[index];
            // Hides the renderer when the slot holds no sprite.
            cachedRenderer.enabled = cachedRenderer.sprite != null;
        }
    }

    void Awake()
    {
        cachedRenderer = this.gameObject.GetComponent<SpriteRenderer>();

        // Starts from DefaultSpriteIndex, so any serialized SpriteIndex is replaced at wake.
        Reset();
        SetSprite((int)SpriteIndex);
    }

    void Update()
    {
        SetSprite((int)SpriteIndex);
    }
}
