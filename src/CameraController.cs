/*
 * Turns a camera and a linked body by touch drags on the right half of the screen. Each touch's
 * Began phase stores its start point and current angles, and each Moved phase adds the
 * screen-scaled drag to them. The body gets yaw only, the camera pitch and yaw, both shifted by
 * offsetcamerax.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraController : MonoBehaviour {

	public GameObject body;
	private float xAngle;
	private float yAngle;
	private float xAngTemp;
	private float yAngTemp;
	private float mitadscreenx;
	private Vector3 firstpoint;
	private Vector3 secondpoint;
	private float offsetcamerax;

	public CameraController()
	{
		offsetcamerax=90;
	}

	public virtual void Start()
	{
		xAngle=0;
		yAngle=0;
		transform.rotation = Quaternion.Euler(yAngle, xAngle, 0);
		mitadscreenx = Screen.width/2;
		body.transform.rotation = Quaternion.Euler(0, 90, 0);
		transform.rotation = Quaternion.Euler(0, 90, 0);
	}

	public virtual void  changeoffset( float offset)
	{
		// Takes effect on the next Moved touch.
		offsetcamerax=offsetcamerax+offset;
	}

	public virtual void  Update()
	{
		if (Input.touchCount>0)
		{
			for (int i = 0; i < Input.touchCount; i++) if (!(Input.GetTouch(i).position.x <= mitadscreenx))
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					firstpoint = Input.GetTouch(i).position;
					xAngTemp = xAngle;
					yAngTemp = yAngle;
				}

				if (Input.GetTouch(i).phase == TouchPhase.Moved)
				{
					secondpoint = Input.GetTouch(i).position;
					// A full-width drag adds 180 to xAngle, hence 270 degrees of yaw below.
					xAngle = xAngTemp + ((secondpoint.x - firstpoint.x) * 180) / Screen.width;
					yAngle = yAngTemp - ((secondpoint.y - firstpoint.y) * 90) / Screen.height;

					body.transform.rotation = Quaternion.Euler(0, (xAngle*1.5f) +offsetcamerax, 0);
					transform.rotation = Quaternion.Euler(yAngle*1.5f, (xAngle*1.5f)+offsetcamerax, 0);
				}
			}
		}
	}
}
