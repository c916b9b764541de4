using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickBlocker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("DisableClickBlockerAfterDelay");
    }

    IEnumerator DisableClickBlockerAfterDelay()
    {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.SetActive(false);
    }
}
