/*
 * Keeps a static reference to the most recently awakened instance; Start and Update do nothing.
 */
using UnityEngine;

namespace Controller {
	public class Player_C : MonoBehaviour {
		private static Player_C instance;

		public static Player_C Instance
		{
			get { return instance; }
		}

		private void Awake()
		{
			instance = this;
		}

		private void Start ()
		{
		}

		private void Update ()
		{
		}
	}
}
