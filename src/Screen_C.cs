using UnityEngine;

/// <summary>
/// Holds a public Player.Model reference and returns it from Get_Player_Object.
/// </summary>
public class Screen_C : MonoBehaviour{
	
	public Player.Model obj_player;

	void Start(){

	}
	
	void Update(){
	
	}

	public Player.Model Get_Player_Object(){
		return obj_player;
	}

}
