using UnityEngine;
using DG.Tweening;
using Controller;

namespace Player
{
	/// <summary>
	/// The player in the middle of the room. Shoot is where a shot lands on the screen being played:
	/// the arrows of the menus, the movers of a match, or the retry and menu arrows after a loss.
	/// </summary>
	public class Model : MonoBehaviour
	{
		public Sprite sprDead;
		private Sprite sprAlive;

		void Start()
		{
			sprAlive = GetComponent<SpriteRenderer>().sprite;
		}

		public void Shoot(Enums.Direction dir)
		{
			if (Menu_C.Instance != null)
			{
				Menu_C menu = Menu_C.Instance;
				if (dir == Enums.Direction.Left && menu.goLeftArrow.activeSelf)
					menu.PreviousScreen();
				else if (dir == Enums.Direction.Right && menu.goRightArrow.activeSelf)
					menu.NextScreen();
				else if (dir == Enums.Direction.Up && menu.goUpArrow.activeSelf)
					menu.MoveUpArrow();
			}
			else if (CustomScreen.Instance != null)
			{
				CustomScreen custom = CustomScreen.Instance;
				if (dir == Enums.Direction.Left && custom.goLeftArrow.activeSelf)
					custom.PreviousScreen();
				else if (dir == Enums.Direction.Right && custom.goRightArrow.activeSelf)
					custom.NextScreen();
				else if (dir == Enums.Direction.Up && custom.goUpArrow.activeSelf)
					custom.MoveUpArrow();
				else if (dir == Enums.Direction.Down && custom.goDownArrow.activeSelf)
					custom.MoveDownArrow();
			}
			else if (Game_C.Instance.hasLost)
			{
				ShootLoseArrow(dir);
			}
			else
			{
				ShootMover(dir);
			}
		}

		/// <summary>
		/// Hits the nearest mover on scene that comes from that side. A shot that hits nothing breaks
		/// the streak.
		/// </summary>
		private void ShootMover(Enums.Direction dir)
		{
			Mover.Model target = null;
			foreach (Mover.Model mover in MoverPooler.Instance.movers)
			{
				if (mover.state == Enums.MoverState.OnScene && mover.side == dir && (target == null || mover.distance < target.distance))
					target = mover;
			}

			if (target == null)
			{
				Game_C.Instance.ResetCombos();
				if (Game_C.Instance.isCountingCombos)
				{
					GUI_C.Instance.HideComboNumberLabel();
					GUI_C.Instance.ShowComboLabel();
				}
			}
			else if (target.type == Enums.MoverType.Friend)
			{
				target.state = Enums.MoverState.Dying;
				Event_C.Instance.On_Game_Lost(target.gameObject, dir, true);
			}
			else
			{
				target.Get_Killed();
				Game_C.Instance.IncreaseCombosBy1();
				Game_C.Instance.IncreaseBadGuysDestroyed();
				if (Game_C.Instance.isCountingCombos)
					GUI_C.Instance.UpdateCombo();
			}
		}

		/// <summary>
		/// Hits the shown arrow that lies on that side of the player; its animation then retries or
		/// leaves the level.
		/// </summary>
		private void ShootLoseArrow(Enums.Direction dir)
		{
			if (Game_C.Instance.hasJustShotLoseArrow)
				return;

			foreach (Animator arrow in Event_C.Instance.goArrows.GetComponentsInChildren<Animator>())
			{
				Vector3 offset = arrow.transform.position - transform.position;
				bool isHorizontal = Mathf.Abs(offset.x) > Mathf.Abs(offset.y);
				Enums.Direction side = isHorizontal ? (offset.x < 0 ? Enums.Direction.Left : Enums.Direction.Right) : (offset.y > 0 ? Enums.Direction.Up : Enums.Direction.Down);

				if (side == dir)
				{
					Game_C.Instance.hasJustShotLoseArrow = true;
					GetComponent<SpriteRenderer>().sprite = sprAlive;
					ResumePulsing();
					arrow.SetTrigger("shot");
				}
			}
		}

		// The player pulses to the beat like the walls.
		public void StopPulsing()
		{
			GetComponent<WallPulsing>().StopPulsing();
		}

		public void ResumePulsing()
		{
			GetComponent<WallPulsing>().ResumePulsing();
		}

		public void Fade(float alpha)
		{
			GetComponent<SpriteRenderer>().DOFade(alpha, 0.3f);
		}

		public void SetAsDead()
		{
			StopPulsing();
			GetComponent<SpriteRenderer>().sprite = sprDead;
		}
	}
}
