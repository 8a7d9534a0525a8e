/*
 * Component whose Start and Update are empty, so it does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class RenderPosition : MonoBehaviour {
	public RenderPosition()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void  Update()
	{
	}
}
