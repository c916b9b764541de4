using System.Collections;
using System.Collections.Generic;
using System.IO;
using ActionQuiz.ResponseObjects;
using SFB;
using UnityEngine.SceneManagement;
using UnityEngine;
using Play;

//same functionalities as MonoBehaviour class
public abstract class GeneralGameplayManager : MonoBehaviour
{
 
     //This class has to be inherited by all gameplay managers
     //(JeopardyGameplayManager, CategoriesGameplayManager,
     //FeudGameplayManager)
 
     //_currentState must be accessible by inherited
     //scripts and scene instances (prefabs), but
     //must be shown in Inspector for debugging
    [SerializeField]
    protected State _currentState;

    //scene-specific teams container object, ported to
    //other scenes when continuing previous board
    [SerializeField]
    public NewBoardScript saveTeamsObject;

    //old teams in previous scene instance for continuing board
    public NewBoardScript oldTeamsObject;

    //flag to stop DontDestroyOnLoad and clearing
    //teams objects if not initialized
    public bool initialized;

    protected string _noPlayersConnectedMessage =
        "No players connected yet. Let's wait.";

    //This multiplier only works if not using online play, when using
    //online play the multiplier comes from the database
    public float pointMultiplier = 1;

    //Singleton
    protected static GeneralGameplayManager _instance;

    public static GeneralGameplayManager Instance
    {
        get { return _instance;  }
        set { _instance = value; }
    }

    public List<PlayerClass> players;

    public List<TeamClass> teams;
    private GameObject startPanel;

    //offline mode is enabled by default
    public WebIntegration webMethods;
    public bool onlineGame = false;
    public Room gameRoom;

    public State CurrentState
    {
        get
        {
            _currentState = StateManager.Peek();
            return _currentState;
        }
        set { _currentState = value; }
    }

    protected bool _timerOn;

    public virtual bool TimerOn
    {
        get { return _timerOn;  }
        set { _timerOn = value; }
    }

    //Control screen commands for each game type
	public abstract void SkipToQuestion(int questionIndex, int slideIndex = -1);
    
    //needed to return remote control screen
    //to the control screen panel
    public virtual void ConnectedToServer(Room thisRoom, bool newRoom)
    {
        onlineGame = true;
        StateManager.PopState(State.Pregame);
        ChangeState(State.Connected);
        gameRoom = thisRoom;
    }

    public virtual void SetTimerClip(bool customEnabled = true){}
    public abstract bool CheckQuestionAvailable(int index);
    


    private void Awake ()
    {
        //make sure no states in stack when starting
        CurrentState = StateManager.Reset();

        //If this is a continued board use old teams
        if(PlayerPrefs.GetInt("ContinueBoard") == 1)
        {
            Initialize(true);
        }
        else
        {
            //call function in child classes named Initialize() for startup code
            Initialize(false);
        }

        initialized = true;
    }
    
    public virtual void ChangeState(State newState)
    {
        //Only call this function when changing the state of the game
        Debug.Log(newState);
        CurrentState = StateManager.PushState(newState);
    }

    public void ChangeMultiplier(int index)
    {
        index++;
        pointMultiplier = index;
    }

    public IEnumerator ChangeStateDelayed (State newState)
    {
        yield return new WaitForEndOfFrame();
        ChangeState(newState);
    }
    
    public virtual void ControlScreenRing(int teamIndex)
    {
        Instance.RingInTeam(Instance.teams[teamIndex]);
    }
    
    public abstract QuestionData GetNextQuestion();
    
    public virtual int GetQuestionPercentScore(){return 0;}
    public virtual float GetPercentCorrect(){return 1f;}
    public virtual int GetRawCorrect(){return 0;}
    public virtual int GetRawTotal(){return 0;}
    protected abstract void Initialize(bool continuedBoard = false);
    public abstract void SetPlayerAnswers(Answers playerAnswers);
    public abstract void RingInTeam(TeamClass thisTeam, bool fromControl = false);
    public abstract void RingInTeamAfterWait(TeamClass thisTeam);

    public virtual int SetPlayerTeam(Player thisPlayer)
    {
        int teamIndex = 0;
        for (int i = 0; i < teams.Count; i++)
        {
            if(thisPlayer.team_name == teams[i].TeamName)
            {
                teamIndex = i;
            }
        }

        return teamIndex;
    }

    public abstract void SetOverlays();
    public abstract void FailedRing(TeamClass thisTeam);
    public virtual void StartOffline(){}
    
    public abstract void RingInTeam(PlayerClass thisPlayer);

    public virtual PlayerClass GetPlayerFromID(int ID)
    {
        return players.Find(player => player.playerID == ID);
    }
    
    public abstract void TimeOver();
    public abstract void EndCurrentGame();

    public virtual void LoadNewBoard()
    {
        var message = "Select Game File to Play";
        var directory = SavedPathsHandler.GetProjectFolder();
        string filter = Utility.GamePackageFilter();
        string loadPath = "";
        
        //text is the filename with extension
        string[] path = StandaloneFileBrowser.OpenFilePanel(message, directory,
            filter, false);
        if (path.Length > 0)
        {
            loadPath = path[0];
        }
        
        if(string.IsNullOrEmpty(loadPath))
        {
            //cancel
            return;
        }
        
        if (!GeneralGameData.Instance.CheckGameType(loadPath))
        {
            return;
        }
        
        PlayerPrefs.SetInt("ContinueBoard", 1);
        PlayerPrefs.SetInt("EditingInProgressGame", 0);
        PlayerPrefs.SetString("FileName", loadPath);

        SavePlayers();
        LoadGame(loadPath);
    }

    public virtual void SavePlayers()
    {
        saveTeamsObject.SavePlayers(teams, players, gameRoom, onlineGame);
    }
    
    private void LoadGame(string path)
    {
        GeneralGameData.Instance.Load(path, this.GetComponent<MonoBehaviour>());
        GeneralGameData.Instance.SavePath = path;
        Utility.LoadPlayScene();
    }

    public virtual void InitializeContinuedBoard(){
        teams = oldTeamsObject.teams;
        foreach (var team in teams)
        {
            team.FinalWagerResolved = false;
        }

        players = oldTeamsObject.players;
        gameRoom = oldTeamsObject.gameRoom;
        webMethods.access_code = gameRoom.access_code;
    }
    
    //let Pre-Games calculate the score, not the players
    public virtual void ReplaceScore(int teamIndex, int points)
    {
        teams[teamIndex].Score = points;
    }
}

[System.Serializable]
public static class MultipleChoiceManager
{
    public static int questionAnswers = 5;
}
