using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class DifficultyManager : MonoBehaviour
{
    private GameController gC;

    // Use this for initialization
	void Start () {
	    gC = GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update ()
	{

        // Runs every frame, so any difficulty set in the inspector or elsewhere is replaced with
        // 4.
        gC.difficulty = 4;
	}
}
