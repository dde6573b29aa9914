using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the movers of the Game Screen, made once on Awake and used again after each one is killed.
/// </summary>
public class MoverPooler : MonoBehaviour
{
	private static MoverPooler instance;

	public int poolSize = 20;
	public Sprite sprEnemy;
	public Sprite sprFriend;

	[HideInInspector] public List<Mover.Model> movers;

	void Awake()
	{
		instance = this;

		movers = new List<Mover.Model>();
		for (int i = 0; i < poolSize; i++)
		{
			movers.Add(CreateMover());
		}
	}

	private Mover.Model CreateMover()
	{
		GameObject goMover = new GameObject("Mover");
		goMover.transform.SetParent(transform, false);
		goMover.AddComponent<SpriteRenderer>();
		Mover.Model mover = goMover.AddComponent<Mover.Model>();
		goMover.SetActive(false);
		return mover;
	}

	/// <summary>
	/// The pool grows when every mover is on scene.
	/// </summary>
	public Mover.Model GetInactiveMover()
	{
		foreach (Mover.Model mover in movers)
		{
			if (mover.state == Enums.MoverState.Inactive)
				return mover;
		}

		Mover.Model newMover = CreateMover();
		movers.Add(newMover);
		return newMover;
	}

	public void SetAllMoversToInactiveExceptFor(Mover.Model moverToKeep)
	{
		foreach (Mover.Model mover in movers)
		{
			if (mover != moverToKeep && mover.state != Enums.MoverState.Inactive)
				mover.Get_Killed();
		}
	}

	public static MoverPooler Instance
	{
		get { return instance; }
	}
}
