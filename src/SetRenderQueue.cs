/*
 * Applies a configurable render queue to the renderer's shared material at start, also in edit
 * mode.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;
using Delegate = System.Delegate;

[ExecuteInEditMode]
public class SetRenderQueue : MonoBehaviour {

	public int RenderQueue = 4000;
	
	// Use this for initialization
	void Start() {
		GetComponent<Renderer>().sharedMaterial.renderQueue = RenderQueue;
	}
}
