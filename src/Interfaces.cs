/*
 * Declares keypad login field choices, slide kinds and sort modes, plus small interfaces for
 * deferred initialization, actions on state change and project-folder callbacks.
 */
using UnityEngine;
using System.Collections;

public enum KeypadLogin
{
    Name,
    Email,
    Both,
    NameID,
}
public enum SlideType
{
    None,
    Info,
    Question,
    Reveal,
    Survey,
    Setup,
}
public enum SortMode
{
    Name,
    Team
}

interface InitializeMe
{
    /// <summary>
    /// The initializer argument may be omitted here, defaulting to null.
    /// </summary>
    void Initialize(MonoBehaviour initializer = null);

    IEnumerator InitializeBackground(MonoBehaviour initializer);
}

interface DoActionOnStateChangeWhileActive
{
    void DoAction();
}

public interface ProjectFolderInterface
{
    void FolderCreated();

    bool CustomFolder();
}
