// Stand-in for NGUI's UIAtlas: a sprite atlas whose art is a blank placeholder; it keeps its material.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial { get; set; } = new Material();
}
