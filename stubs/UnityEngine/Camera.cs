// Stand-in for UnityEngine.Camera: orthographic projection between screen and world.
namespace UnityEngine
{
	/// <summary>Orthographic camera; Camera.main is the first active camera tagged "MainCamera", else any active camera.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Object o in Engine.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (any == null) any = c;
				}
				return any;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * w, c.y + (p.y / Screen.height - 0.5f) * 2f * h, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * aspect;
			return new Vector3(((p.x - c.x) / (2f * w) + 0.5f) * Screen.width, ((p.y - c.y) / (2f * h) + 0.5f) * Screen.height, p.z - c.z);
		}
	}
}
