using UnityEngine;

namespace SpriteTrail
{
	// A trail of sprite copies left behind a fast object while it emits (blank art: the state only).
	public class SpriteTrail : MonoBehaviour
	{
		public bool OnEmit;

		public void StartEmit()
		{
			this.OnEmit = true;
		}

		public void StopEmit()
		{
			this.OnEmit = false;
		}
	}
}
