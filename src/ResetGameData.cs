using UnityEngine;
using Categories;

public class ResetGameData : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        GeneralGameData.Instance = null;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
