/*
 * Resizes a UI element while the state manager is in the watched states, or while it is not when
 * the check is inverted. Otherwise it restores the size recorded at Start. Each frame, Update
 * compares that check with a changed flag, so the RectTransform is written only on transitions.
 */
using System.Collections.Generic;
using UnityEngine;
using Play;

public class StateChangesSize : MonoBehaviour
{
    private Vector2 _normalSize;

    [SerializeField]
    private bool _changeX;
    [SerializeField]
    private bool _changeY;
    
    [SerializeField]
    private float _newSizeX;
    [SerializeField]
    private float _newSizeY;

    private bool _changed;
    private Vector2 _newSize;

    [SerializeField]
    private bool _invertStateCheck;
    [SerializeField]
    private List<State> _watchedStates;

    void Start()
    {
        _normalSize = GetComponent<RectTransform>().sizeDelta;

        // Only the chosen axes are overridden; a 200 by 50 element with only changeY set and a new
        // Y of 120 targets 200 by 120.
        _newSize = _normalSize;
        if(_changeX)
        {
            _newSize.x = _newSizeX;
        }
        if(_changeY)
        {
            _newSize.y = _newSizeY;
        }
    }

    private bool CheckActivateState()
    {
        // Returns true when the state check and the invert flag differ.
        if(StateManager.ContainsState(_watchedStates))
        {
            if (_invertStateCheck)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (_invertStateCheck)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    private void Update()
    {
        if(CheckActivateState())
        {
            if (!_changed)
            {
                ChangeSize(true);
            }
        }
        else
        {
            if (_changed)
            {
                ChangeSize(false);
            }
        }
    }

    void ChangeSize(bool doChange)
    {
        if (doChange)
        {
            GetComponent<RectTransform>().sizeDelta = _newSize;
            _changed = true;
        }
        else
        {
            GetComponent<RectTransform>().sizeDelta = _normalSize;
            _changed = false;
        }
    }
}
