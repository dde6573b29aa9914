using UnityEngine;
using Controller;

namespace Mover
{
	/// <summary>
	/// A mover comes in through the door of its side, spawnDistance units from the player, and moves
	/// speed units a second toward it, so it arrives spawnDistance / speed seconds after its spawn.
	/// </summary>
	public class Model : MonoBehaviour
	{
		private const float spawnDistance = 25f;

		public Enums.MoverType type;
		public Enums.Direction side;
		public float speed;
		public Enums.MoverState state;
		public float distance;

		public void Spawn(Enums.MoverType type, Enums.Direction side, float speed)
		{
			this.type = type;
			this.side = side;
			this.speed = speed;
			distance = spawnDistance;
			state = Enums.MoverState.OnScene;

			GetComponent<SpriteRenderer>().sprite = (type == Enums.MoverType.Enemy) ? MoverPooler.Instance.sprEnemy : MoverPooler.Instance.sprFriend;
			gameObject.SetActive(true);
			UpdatePosition();
		}

		void Update()
		{
			if (state != Enums.MoverState.OnScene)
				return;

			distance -= speed * Time.deltaTime;
			if (distance <= 0)
			{
				distance = 0;
				ReachPlayer();
			}
			UpdatePosition();
		}

		private void UpdatePosition()
		{
			transform.position = Game_C.Instance.playerTransf.position + GetDirection(side) * distance;
		}

		/// <summary>
		/// An enemy ends the run, unless god mode is on; a friend is saved.
		/// </summary>
		private void ReachPlayer()
		{
			state = Enums.MoverState.Dying;

			if (type == Enums.MoverType.Friend)
			{
				Game_C.Instance.IncreaseGoodGuysSaved();
				Get_Killed();
			}
			else if (Overlord.Instance.godMode)
			{
				Get_Killed();
			}
			else
			{
				Event_C.Instance.On_Game_Lost(gameObject, side);
			}
		}

		// Takes the mover off the scene, back to the pool.
		public void Get_Killed()
		{
			state = Enums.MoverState.Inactive;
			gameObject.SetActive(false);
		}

		private static Vector3 GetDirection(Enums.Direction side)
		{
			const float diagonal = 0.7071f;
			switch (side)
			{
				case Enums.Direction.Left:
					return new Vector3(-1, 0);
				case Enums.Direction.Up:
					return new Vector3(0, 1);
				case Enums.Direction.Right:
					return new Vector3(1, 0);
				case Enums.Direction.Down:
					return new Vector3(0, -1);
				case Enums.Direction.LeftUp:
					return new Vector3(-diagonal, diagonal);
				case Enums.Direction.UpRight:
					return new Vector3(diagonal, diagonal);
				case Enums.Direction.RightDown:
					return new Vector3(diagonal, -diagonal);
				case Enums.Direction.DownLeft:
					return new Vector3(-diagonal, -diagonal);
				default:
					return Vector3.zero;
			}
		}
	}
}
