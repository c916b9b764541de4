using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ActionQuiz.ResponseObjects;
using Play;

public class NewBoardScript : MonoBehaviour {

    //differs based on game type
    public List<TeamClass> teams;
    public List<PlayerClass> players;
    public Room gameRoom;
    private bool saved = false;

    public int numberOfTeams;

    public bool onlineGame = false;

    void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
  
    void OnSceneLoaded(Scene scene, LoadSceneMode mode) 
    {
        if (saved && PlayerPrefs.GetInt("ContinueBoard") == 1)
        {
            //passing old teams object, will merge in gamemanager
            GeneralGameplayManager.Instance.oldTeamsObject = this;
            
            //because the gameplay manager is an aweake script, Save() must wait until its active 
            //wait until the manager is done initializing to restore the old game state
            if(GeneralGameplayManager.Instance.initialized)
            {
                RestorePlayers();
            }
        }
    }

	public void SavePlayers(List<TeamClass> currentTeams, List<PlayerClass> currentPlayers, Room currentRoom, bool online, int? teamCount = null)
	{
	    DontDestroyOnLoad(gameObject);
		teams = currentTeams;
	    players = currentPlayers;
		gameRoom = currentRoom;
		if (teamCount != null)
		{
			numberOfTeams = (int) teamCount;
		}
		onlineGame = online;
	    saved = true;
	}

	public void RestorePlayers()
    {
        GeneralGameplayManager.Instance.InitializeContinuedBoard();
        SceneManager.sceneLoaded -= OnSceneLoaded;
        Destroy(gameObject);
    }

}
