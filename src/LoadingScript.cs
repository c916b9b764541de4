/*
 * A loading overlay reachable through a static instance set in Awake; with _autoHide on, it hides
 * its content at the end of the first frame unless Activate runs first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour
{
    [SerializeField] private Image _loadingIcon;
    [SerializeField] private int _iconRotationSpeed = 10;
    [SerializeField] private GameObject _content;
    [SerializeField] private bool _autoHide = true;

    protected static LoadingScript _instance;
    public static LoadingScript Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }


    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        if(_autoHide)
            StartCoroutine(DisableAfterFrame());
    }

    void Update()
    {
    }

    public void Activate(bool on)
    {
        // Stopping coroutines first cancels a pending auto-hide, so an Activate(true) during the
        // first frame is not undone.
        StopAllCoroutines();

        if (on)
        {
            _content.SetActive(true);
        }
        else
        {
            _content.SetActive(false);
        }
    }

    public IEnumerator DisableAfterFrame()
    {
        yield return new WaitForEndOfFrame();
        Activate(false);
    }
}
