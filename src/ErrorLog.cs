/*
 * Singleton message panel: the first instance to initialize becomes Instance, and messages are
 * appended as lines separated by <br> tags in a TextMeshPro label. DisplayMessage replaces the
 * text and shows the panel, and DisplayMessageAdd appends and shows. The DontDisplay variants only
 * change the text. When clickable is set, a click clears the text and hides the panel.
 */
using TMPro;
using System.Collections;
using UnityEngine;

public class ErrorLog : MonoBehaviour, InitializeMe
{
    public bool clickable = true;
    public TextMeshProUGUI textMessage;
    public TextMeshProUGUI clickInstruction;
    [SerializeField]
    private GameObject _contentPanel;

    protected static ErrorLog _instance;
    public static ErrorLog Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    private bool _initialized = false;

    public void Start()
    {
        Initialize();
    }

    public void OnClick()
    {
        if(clickable)
		{
            textMessage.text = string.Empty;
            _contentPanel.SetActive(false);
        }
    }

	public void DisplayMessage(string message, bool? setClick = null)
	{
        ClearLog();
        DisplayMessageAdd(message, setClick);	
	}

	public void ClearLog()
	{
        textMessage.text = string.Empty;
    }

	public void DisplayMessageAdd(string message, bool? setClick = null)
	{
        // Setting this before Start means Initialize later skips both claiming Instance and hiding
        // the panel, so a message shown early stays visible.
        _initialized = true;

        // A null setClick keeps the previous click behaviour; a value sets whether a click closes
        // the panel and shows or hides the hint to match.
        if(setClick.HasValue)
		{
            clickable = setClick.Value;
            if (clickInstruction != null)
            {
                clickInstruction.gameObject.SetActive(clickable);
            }
        }
        textMessage.text += message;
        textMessage.text += "<br>";

        _contentPanel.SetActive(true);
    }

    public void SetMessageDontDisplay(string message)
    {
        textMessage.text = message;
        textMessage.text += "<br>";
    }

    public void AddMessageDontDisplay(string message)
	{
        textMessage.text += message;
        textMessage.text += "<br>";
    }

    public void Initialize(MonoBehaviour initializer = null)
    {
        
        // Runs once per object: it claims Instance only if no instance is set yet, and it hides
        // the panel.
        if (!_initialized)
        {
            if (Instance == null)
            {
                Instance = this;
            }
            _contentPanel.SetActive(false);
            _initialized = true;
        }
    }

    public IEnumerator InitializeBackground(MonoBehaviour initializer)
    {
        // No background work; the coroutine ends at once.
        yield break;
    }
}
