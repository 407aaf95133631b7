// Stand-in for UnityEngine (Unity engine): the perspective camera and its view frustum.
using System;

namespace UnityEngine
{
	// A full-screen perspective camera looking down its transform's +Z, +Y up.
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;

		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		// The first enabled, active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.active && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Half the height of the view at depth 1.
		internal float TanHalfFov { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		// x, y: pixels from the bottom left; z: depth along the camera's forward, in world units.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = p.z * TanHalfFov, w = h * aspect;
			return new Vector3((p.x / w + 1) / 2 * pixelWidth, (p.y / h + 1) / 2 * pixelHeight, p.z);
		}

		// Inverse of WorldToScreenPoint: position.z is the depth along the camera's forward.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = position.z * TanHalfFov, w = h * aspect;
			Vector3 p = new Vector3((position.x / pixelWidth * 2 - 1) * w, (position.y / pixelHeight * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * p;
		}
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 pos = camera.transform.position;
			Quaternion rot = camera.transform.rotation;
			float h = camera.TanHalfFov, w = h * camera.aspect;
			Vector3 forward = rot * Vector3.forward;
			Plane[] planes = new Plane[6];
			Vector3[] sides = { new Vector3(1, 0, w), new Vector3(-1, 0, w), new Vector3(0, 1, h), new Vector3(0, -1, h) };
			for (int i = 0; i < 4; i++) planes[i] = new Plane(rot * sides[i], pos);
			planes[4] = new Plane(forward, pos + forward * camera.nearClipPlane);
			planes[5] = new Plane(-forward, pos + forward * camera.farClipPlane);
			return planes;
		}

		// False only when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (p.GetDistanceToPoint(c) + reach < 0) return false;
			}
			return true;
		}
	}
}
