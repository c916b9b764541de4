/*
 * Fades an Image's alpha from 0 to 1 each time the object is enabled, optionally after a delay.
 * Deactivate fades it back to 0 and then deactivates the object. OnEnable and Deactivate only set
 * flags and reset _fadeProgress; Update advances the active fade by frame time and writes the
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FadeActivate : MonoBehaviour
{
    [SerializeField]
    private bool _fadeIn;
    [SerializeField]
    private bool _fadeOut;
    [SerializeField]
    private Image _targetImage;
    [SerializeField]
    private float _fadeInTime = 1;
    [SerializeField]
    private float _fadeOutTime = 1;
    [SerializeField]
    private bool _delayedActivate;
    [SerializeField]
    private float _delayedActivateTime;

    private bool _fadingOut;
    private bool _fadingIn;
    private float _fadeProgress;

    private void Awake()
    {
        // Falls back to an Image on the same object when none is assigned.
        if(_targetImage == null)
        {
            _targetImage = GetComponent<Image>();
        }
    }

    void OnEnable()
    {
        if(_fadeIn)
        {
            Vector4 imageColor = _targetImage.color;
            // Alpha is zeroed at once so the image stays invisible during any delay.
            imageColor.w = 0;
            _targetImage.color = imageColor;

            _fadingOut = false;
            if (!_delayedActivate)
            {
                _fadingIn = true;
            }
            else
            {
                StartCoroutine(DelayedActivate(_delayedActivateTime));
            }
            _fadeProgress = 0;
        }
    }

    void Deactivate()
    {
        // Does nothing unless _fadeOut is set; otherwise it cancels any fade-in and restarts
        // progress for the fade-out.
        if(_fadeOut)
        {
            _fadingIn = false;
            _fadingOut = true;
            _fadeProgress = 0;
        }
    }

    void Update()
    {
        if (_fadingIn || _fadingOut)
        {
            _fadeProgress += Time.deltaTime;
            Vector4 imageColor = _targetImage.color;
            float newAlpha = imageColor.w;
            if (_fadingIn)
            {
                // Example: _fadeInTime 2 after 0.5 seconds gives 0.25 alpha; Lerp clamps values
                // past 1.
                float timeProgress = _fadeProgress / _fadeInTime;
                newAlpha = Mathf.Lerp(0, 1, timeProgress);
                if (timeProgress >= 1)
                {
                    _fadingIn = false;
                }
            }
            else if(_fadingOut)
            {
                float timeProgress = _fadeProgress / _fadeOutTime;
                newAlpha = Mathf.Lerp(1, 0, timeProgress);
                if (timeProgress >= 1)
                {
                    _fadingOut = false;
                    // The object is deactivated only after the fade-out finishes.
                    gameObject.SetActive(false);
                }
            }
            imageColor.w = newAlpha;
            _targetImage.color = imageColor;
        }
    }

    IEnumerator DelayedActivate(float time)
    {
        yield return new WaitForSeconds(time);
        // Re-checks _fadeIn after the wait, so clearing it during the delay prevents the fade.
        if(_fadeIn)
        {
            _fadingIn = true;
        }
    }
}
