using UnityEngine;

namespace DinoRunner 
{
public class Model : MonoBehaviour {

	/// <summary>
	/// Global mode shared through the static GAME_STATE field. The inline notes on each value are
	/// the only description given here.
	/// </summary>
	public enum GameStates
    {
        State_Standard,        //Standard endless mode   	        
        State_VS,              //First level of the game  
        State_Chase,           //Chase level leader board level        
        State_Escape,          //Chase level mission level         
        State_Inactive,        //Controll in the GameManagerScript         
        State_Endless,         //Controll in the GameManagerScript
        
    }
    public static GameStates GAME_STATE;
}
}
